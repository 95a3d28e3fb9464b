using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Builds the practice run's endless track as the cup run's builder does: the sections of a cup
/// run taken at random from DAO.CupRuns, then of another, and so on.
/// </summary>
public class InfinityMapBuilder : CupMapBuilder
{
	protected override List<WorldSectionAbstract> FirstSections()
	{
		return new List<WorldSectionAbstract>();
	}

	/// <summary>
	/// The stadium portal is left out: the secret area belongs to the cup and tutorial runs only.
	/// </summary>
	protected override void OnSectionsUsedUp()
	{
		PracticeRun run = new PracticeRun(DAO.CupRuns[Random.Range(0, DAO.CupRuns.Count)]["run"]);
		foreach (WorldSectionAbstract s in run.sections)
		{
			s.collectables.RemoveAll(c => c.type == Collectable.CollectableTypes.STADIUM_PORTAL);
		}
		sections.AddRange(run.sections);
	}
}
