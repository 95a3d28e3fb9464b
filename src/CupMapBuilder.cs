using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Builds the cup run's track from Run.Instance.sections, one section after another from this
/// object's position along its forward axis. It keeps sectionsAhead sections placed beyond the
/// one the runner is on, adds more each time a section's trigger is passed and removes the ones
/// behind. After a T section the following section is placed on both arms (ObjectOnScene on the
/// left, ObjectOnSceneCopy on the right) and building waits until the arm trigger of the T tells
/// which way the runner went; the other arm is then removed. The tutorial and practice builders
/// build the same way from their own sections.
/// </summary>
public class CupMapBuilder : MonoBehaviour
{
	static CupMapBuilder instance;

	/// <summary>
	/// Set when the runner enters the stadium portal. The stadium is then put in the runner's way
	/// and every placed section is moved ahead past it (Run.MoveSectionsForwards), so the build
	/// position has to move by the same offset before the next section is placed.
	/// </summary>
	public static bool secretAreaPosOffset;

	const float SECTION_LENGTH = 30f;
	const float RAMP_HEIGHT = 5f;

	public int sectionsAhead = 5;

	protected List<WorldSectionAbstract> sections;
	int nextIndex;
	int removedCount;
	int branchIndex = -1;

	// Where the next section goes; the copy position is the right arm while a T is open.
	Vector3 nextPos, copyPos;
	Quaternion nextRot, copyRot;

	// The last section placed on the main line and the position it was placed at, to see when the
	// stadium has moved the track.
	GameObject lastPlaced;
	Vector3 lastPlacedPos;

	void Awake()
	{
		instance = this;
		secretAreaPosOffset = false;
	}

	void Start()
	{
		sections = FirstSections();
		nextPos = transform.position;
		nextRot = transform.rotation;
		BuildAhead();
	}

	protected virtual List<WorldSectionAbstract> FirstSections()
	{
		return Run.Instance.sections;
	}

	/// <summary>Called when every section has been placed; a builder may add more.</summary>
	protected virtual void OnSectionsUsedUp()
	{
	}

	public static void OnSectionAchieved(int direction, bool Is_T_Section, WorldSection.RegionType region)
	{
		instance.SectionAchieved(direction, Is_T_Section);
	}

	/// <summary>
	/// direction is read only on a T section's arm triggers: below 0 the left arm, above 0 the
	/// right one.
	/// </summary>
	void SectionAchieved(int direction, bool Is_T_Section)
	{
		FollowSecretArea();

		if (Is_T_Section && branchIndex >= 0)
		{
			ChooseArm(direction > 0);
		}

		RemoveBehind();
		BuildAhead();
	}

	void BuildAhead()
	{
		int current = RunManager.LastSectionNumber - 1;
		while (nextIndex <= current + sectionsAhead)
		{
			if (!PlaceNext())
			{
				break;
			}
		}
	}

	/// <summary>
	/// Places sections[nextIndex], on both arms while a T is open. Returns false at the end of the
	/// run, and past the first section after an open T.
	/// </summary>
	bool PlaceNext()
	{
		if (nextIndex >= sections.Count)
		{
			OnSectionsUsedUp();
		}
		if (nextIndex >= sections.Count || (branchIndex >= 0 && nextIndex > branchIndex + 1))
		{
			return false;
		}

		WorldSectionAbstract s = sections[nextIndex];
		GameObject prefab = PrefabManager.instanse.GetPrefabBySectionID(s.id);
		s.sectionNumber = nextIndex + 1;

		bool branched = branchIndex >= 0;
		s.ObjectOnScene = Place(s, prefab, ref nextPos, ref nextRot);
		lastPlaced = s.ObjectOnScene;
		lastPlacedPos = lastPlaced.transform.position;

		if (branched)
		{
			s.ObjectOnSceneCopy = Place(s, prefab, ref copyPos, ref copyRot);
		}
		else
		{
			s.ObjectOnSceneCopy = s.ObjectOnScene;
			OpenBranchAtT(nextIndex);
		}

		nextIndex++;
		return true;
	}

	/// <summary>
	/// When sections[index] is a T, the next section is to be placed at the end of both arms.
	/// </summary>
	void OpenBranchAtT(int index)
	{
		Transform section = sections[index].ObjectOnScene.transform;
		if (IsTSection(section.GetComponent<WorldSection>().currentSectionType))
		{
			branchIndex = index;
			Exit(section, -1, 0f, out nextPos, out nextRot);
			Exit(section, 1, 0f, out copyPos, out copyRot);
		}
	}

	/// <summary>
	/// Instantiates a section at pos and rot, fills it with its coins, pick-ups and obstacles and
	/// moves pos and rot to its exit.
	/// </summary>
	GameObject Place(WorldSectionAbstract s, GameObject prefab, ref Vector3 pos, ref Quaternion rot)
	{
		GameObject go = (GameObject)Instantiate(prefab, pos, rot);
		WorldSection ws = go.GetComponent<WorldSection>();
		ws.sectionNumber = s.sectionNumber;
		ws.PlaceObjects(s.collectables, s.obstacles);

		Exit(go.transform, Turn(ws.currentSectionType), Climb(go, ws.currentSectionType), out pos, out rot);
		return go;
	}

	/// <summary>
	/// A section starts at its position and runs SECTION_LENGTH along its forward axis. A turn
	/// leaves it from the side, half a section ahead; a ramp ends RAMP_HEIGHT higher or lower.
	/// </summary>
	static void Exit(Transform section, int turn, float climb, out Vector3 pos, out Quaternion rot)
	{
		if (turn == 0)
		{
			pos = section.position + section.forward * SECTION_LENGTH + Vector3.up * climb;
			rot = section.rotation;
		}
		else
		{
			pos = section.position + (section.forward + section.right * turn) * (SECTION_LENGTH / 2);
			rot = section.rotation * Quaternion.Euler(0, 90 * turn, 0);
		}
	}

	static bool IsTSection(WorldSection.SectionType type)
	{
		return type == WorldSection.SectionType.G5T || type == WorldSection.SectionType.G3T || type == WorldSection.SectionType.GT3T;
	}

	static int Turn(WorldSection.SectionType type)
	{
		switch (type)
		{
		case WorldSection.SectionType.G5TR:
		case WorldSection.SectionType.G3TR:
		case WorldSection.SectionType.GT3TR:
			return 1;
		case WorldSection.SectionType.G5TL:
		case WorldSection.SectionType.G3TL:
		case WorldSection.SectionType.GT3TL:
			return -1;
		}
		return 0;
	}

	/// <summary>
	/// The generic ramps go by their type; other sections that climb or descend (metro, park) say
	/// so on their trigger's up and down.
	/// </summary>
	static float Climb(GameObject section, WorldSection.SectionType type)
	{
		if (type == WorldSection.SectionType.G3U || type == WorldSection.SectionType.G5U)
		{
			return RAMP_HEIGHT;
		}
		if (type == WorldSection.SectionType.G3D || type == WorldSection.SectionType.G5D)
		{
			return -RAMP_HEIGHT;
		}

		WorldSectionTrigger trigger = section.GetComponentInChildren<WorldSectionTrigger>();
		if (trigger != null && trigger.up)
		{
			return RAMP_HEIGHT;
		}
		if (trigger != null && trigger.down)
		{
			return -RAMP_HEIGHT;
		}
		return 0f;
	}

	/// <summary>
	/// Keeps the arm the runner took: its sections become ObjectOnScene, the other arm's are
	/// removed, and building goes on from the end of the kept arm.
	/// </summary>
	void ChooseArm(bool right)
	{
		for (int i = branchIndex + 1; i < nextIndex; i++)
		{
			WorldSectionAbstract s = sections[i];
			if (right)
			{
				RemoveSection(s.ObjectOnScene);
				s.ObjectOnScene = s.ObjectOnSceneCopy;
			}
			else
			{
				RemoveSection(s.ObjectOnSceneCopy);
			}
			s.ObjectOnSceneCopy = s.ObjectOnScene;
		}

		if (right)
		{
			nextPos = copyPos;
			nextRot = copyRot;
			lastPlaced = sections[nextIndex - 1].ObjectOnScene;
			lastPlacedPos = lastPlaced.transform.position;
		}

		// A T right after the T opens the next pair of arms.
		int kept = branchIndex + 1;
		branchIndex = -1;
		if (kept < nextIndex)
		{
			OpenBranchAtT(kept);
		}
	}

	/// <summary>
	/// Once the stadium has moved the placed sections, the build positions move with them.
	/// </summary>
	void FollowSecretArea()
	{
		if (!secretAreaPosOffset || lastPlaced == null)
		{
			return;
		}

		Vector3 offset = lastPlaced.transform.position - lastPlacedPos;
		if (offset == Vector3.zero)
		{
			return;
		}

		nextPos += offset;
		copyPos += offset;
		lastPlacedPos = lastPlaced.transform.position;
		secretAreaPosOffset = false;
	}

	/// <summary>
	/// Removes the sections before the one the runner is on (RunManager.LastSectionNumber counts
	/// from 1).
	/// </summary>
	void RemoveBehind()
	{
		int current = RunManager.LastSectionNumber - 1;
		for (; removedCount < current && removedCount < nextIndex; removedCount++)
		{
			WorldSectionAbstract s = sections[removedCount];
			if (s.ObjectOnSceneCopy != s.ObjectOnScene)
			{
				RemoveSection(s.ObjectOnSceneCopy);
			}
			RemoveSection(s.ObjectOnScene);
			s.ObjectOnScene = null;
			s.ObjectOnSceneCopy = null;
		}
	}

	void RemoveSection(GameObject section)
	{
		if (section == null)
		{
			return;
		}
		CoinPool._.TakeBackCoins(section);
		Destroy(section);
	}
}
