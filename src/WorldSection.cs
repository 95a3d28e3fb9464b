using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WorldSection : MonoBehaviour
{
	public enum SectionType 
	{
		G5,
		G5T,
		G5TR,
		G5TL,
		G5B,
		G5U,
		G5D,
		G5T3,
		
		G3,
		G3T,
		G3TR,
		G3TL,
		G3B,
		G3U,
		G3D,
		G3T5,
		
		GT3,
		GT3T,
		GT3TR,
		GT3TL,
		GT3EN,
		GT3EX,
		GT3TS,
		
		S3,
		S5,
		S3EN,
		S3EX,
		S3O,
		
		R3EN,
		R3,
		R3EX,
		
		GEND,
		
		P3G,
		P3W,
		P3G2W,
		P3W2G,
		P3EX,
		P3EN,
		
		ST5,
		STEX
	}

	public enum RegionType
	{
		generic,
		gothic, //Гот
		metro,
		guell, //Гуэль
        ramb,
		stadium,//стадией
	}

	
	public RegionType currentRegionType;
	
	public SectionType currentSectionType;
	float COIN_HEIGHT = 0.5f;
	//рандомизация элементов раздорожья
	public Transform objectsContainer;
	public Transform buildingsContainer;
	
	List<GameObject> buildings = new List<GameObject>();

	List<GameObject> Buildings5m;
	List<GameObject> Buildings10m;
	List<GameObject> Buildings15m;
	

	public List<Transform> Locators5M = new List<Transform>();//локаторы для 5 метровых зданий
	public List<Transform> Locators10M = new List<Transform>();//локаторы для 10 метровых зданий
	public List<Transform> Locators15M = new List<Transform>();//локаторы для 15 метровых зданий
	
	int zFactor = 0; //переменная для расчета новых начальных форм пространства и изменения позиции координат зданий
	Quaternion globalBuildingRotation;
	float globalYRotation;
	float globalAvalableSpace;
	float globalStaticPosition;
	float globalDinamicPosition;
	
	GameObject goz;
	
	Vector3 vz = Vector3.zero;
	Vector3 vz2 = Vector3.zero;
	
	Vector3 Rot, TargetPos, TMPos;

	public bool buildLow = true;


    /// <summary>
    /// A single WaitForEndOfFrame is cached and reused, so no new object is made on each frame of
    /// MoveUp.
    /// </summary>
    private static WaitForEndOfFrame _weof;
    private static WaitForEndOfFrame weof
    {
        get
        {
            if (System.Object.ReferenceEquals(_weof, null))
            {
                _weof = new WaitForEndOfFrame();
            }
            return _weof;
        }
    }


    /// <summary>
    /// Raises the section from below. First it climbs at 10 units per second until y reaches -20.
    /// Then it tilts 40 degrees on x and climbs to TargetPos.y, untilting at 20 degrees per second.
    /// At the end it snaps to tilt 0 and the exact target height. TMPos and TargetPos must be set
    /// before this starts.
    /// </summary>
    IEnumerator MoveUp()
    {
        while (TMPos.y < -20f)
        {
            TMPos.y += 10f * Time.deltaTime;
            transform.position = TMPos;
            yield return weof;
        }

        Rot = transform.eulerAngles;
        Rot.x += 40f;
        transform.eulerAngles = Rot;
        while (TMPos.y < TargetPos.y)
        {
            TMPos.y += 10f * Time.deltaTime;
            transform.position = TMPos;
            Rot.x -= 20f * Time.deltaTime;
            transform.eulerAngles = Rot;
            yield return weof;
        }
        Rot.x = 0f;
        transform.eulerAngles = Rot;
        TMPos.y = TargetPos.y;
        transform.position = TMPos;
    }

	public int sectionNumber;
	int randomBuilding;
	GameObject myBuilding;
	Quaternion buildingRotation;

    Transform TMP_TRANS;
	/// <summary>
	/// The 31 ramp heights run from 5 down to 0, one per unit of the 30-long section. Index 0 is
	/// the high end for the up lookup.
	/// </summary>
	float[] heightMap = {5, 4.964f, 4.923f, 4.872f, 4.767f, 4.643f, 4.487f, 4.309f, 4.107f, 3.892f, 3.66f, 3.433f, 3.19f, 2.97f, 2.729f, 2.507f, 2.285f, 2.07f, 1.865f, 1.621f, 1.397f, 1.177f, 0.96f, 0.753f, 0.555f, 0.383f, 0.252f, 0.135f, 0.054f, 0.015f, 0.0f};

	/// <summary>
	/// Picks the building pools for the region, merges them into buildings, then runs the placer
	/// for the section type. The merge must come first, because the recursive placers draw only
	/// from buildings.
	/// </summary>
	void Start()
	{
		// guell reuses the generic pools and metro the gothic ones. The stadium has no pools, and
		// gets no roadside buildings.
		switch (currentRegionType) {
		case RegionType.generic:
			Buildings5m = PrefabManager.instanse.buildingsGeneric5m;
			Buildings10m = PrefabManager.instanse.buildingsGeneric10m;
			Buildings15m = PrefabManager.instanse.buildingsGeneric15m;
			break;
		case RegionType.gothic:
			Buildings5m = PrefabManager.instanse.buildingsGothic5m;
			Buildings10m = PrefabManager.instanse.buildingsGothic10m;
			Buildings15m = PrefabManager.instanse.buildingsGothic15m;
			break;
		case RegionType.guell:
			Buildings5m = PrefabManager.instanse.buildingsGeneric5m;
			Buildings10m = PrefabManager.instanse.buildingsGeneric10m;
			Buildings15m = PrefabManager.instanse.buildingsGeneric15m;
			break;
		case RegionType.metro:
			Buildings5m = PrefabManager.instanse.buildingsGothic5m;
			Buildings10m = PrefabManager.instanse.buildingsGothic10m;
			Buildings15m = PrefabManager.instanse.buildingsGothic15m;
			break;
             case RegionType.ramb:
			Buildings5m = PrefabManager.instanse.buildingsRambla5m;
			Buildings10m = PrefabManager.instanse.buildingsRambla10m;
			Buildings15m = PrefabManager.instanse.buildingsRambla15m;
			break;
		case RegionType.stadium:
			return;
		}

		// The merged list holds references to the prefab lists' items. Removals during placement
		// change only copies of it, not this list or the PrefabManager lists.
		foreach(GameObject o in Buildings5m) {
			buildings.Add(o);
		}
		foreach(GameObject o in Buildings10m) {
			buildings.Add(o);
		}
		foreach(GameObject o in Buildings15m) {
			buildings.Add(o);
		}
		// Section types without a case get no roadside buildings.
		switch (currentSectionType)
		{
		case SectionType.G5:
		case SectionType.R3:
			FiveRoutesBuildingPlacer();
			break;
		case SectionType.G5T: 
			FiveTBuildingPlacer();
			break;
		case SectionType.G5TR:
			FiveTurnBuildungPlacer();
			break;
		case SectionType.G5TL:
			FiveTurnBuildungPlacer();
			break;
		case SectionType.G5B:
			FiveRoutesBlocedBuildingPlacer();
			break;
		case SectionType.G5U:
			RoadUpDown();
			break;
		case SectionType.G5D:
			RoadUpDown();
			break;
		case SectionType.G5T3:
			FiveToThreeBuildingPlacer();
			break;
		case SectionType.G3:
		case SectionType.GT3:
			ThreeRoutesBuildingPlacer();
			break;
		case SectionType.G3T: 
			ThreeTBuildingPlacer();
			break;
		case SectionType.G3TR:
		case SectionType.GT3TR:
			FiveTurnBuildungPlacer();
			break;
		case SectionType.G3TL:
		case SectionType.GT3TL:
			FiveTurnBuildungPlacer();
			break;
		case SectionType.G3B:
			ThreeRoutesBlocedBuildingPlacer();
			break;
		case SectionType.G3U:
			RoadUpDown();
			break;
		case SectionType.G3D:
			RoadUpDown();
			break;
		case SectionType.G3T5:
			ThreeToFiveBuildingPlacer();
			break;
		case SectionType.GT3T:
		case SectionType.GT3TS:
        case SectionType.R3EN:
        case SectionType.R3EX:
        case SectionType.P3EX:
			ThreeTSpecialBuildingPlacer();
			break;
		}
	}
	
	public void FiveRoutesBuildingPlacer() 
	{
		//растановка зданий для 5 зондой секций.

		foreach ( Transform obj in buildingsContainer ) //очищаем контейнер с объектами
		{
			Destroy( obj.gameObject );
		}

		//первая линия
		globalStaticPosition = -5; //расчитанное значение, для расположения построек, по-сути статик- это величина, которая не изменяется и всегда должна совпадать с позицией локатора
		globalYRotation = 0.0f;
		// Both lines start at 15 and use 30, so each covers the whole 30-long section going toward
		// -15.
		globalDinamicPosition = 15; //изначальное значение для начала виртуальной координаты для размещения здания
		globalAvalableSpace = 30;
		
		BuildingPlacerRec( globalAvalableSpace, globalDinamicPosition, globalYRotation, globalStaticPosition, buildings); //вызов рекурсивной функции
		
		//вторая линия
		globalStaticPosition = 5;
		globalYRotation = 180.0f;
		globalDinamicPosition = 15;
		globalAvalableSpace = 30;
		
		BuildingPlacerRec( globalAvalableSpace, globalDinamicPosition, globalYRotation, globalStaticPosition, buildings);
	   
	}

	public void ThreeRoutesBuildingPlacer() 
	{
		//растановка зданий для 3 зондой секций.
		
		foreach ( Transform obj in buildingsContainer ) //очищаем контейнер с объектами
		{
			Destroy( obj.gameObject );
		}
		//уменьшение дистанции
		//первая линия
		globalStaticPosition = -3; //расчитанное значение, для расположения построек, по-сути статик- это величина, которая не изменяется и всегда должна совпадать с позицией локатора
		globalYRotation = 0.0f;
		globalDinamicPosition = 15; //изначальное значение для начала виртуальной координаты для размещения здания
		globalAvalableSpace = 30;
		
		BuildingPlacerRec( globalAvalableSpace, globalDinamicPosition, globalYRotation, globalStaticPosition, buildings); //вызов рекурсивной функции
		
		//вторая линия
		globalStaticPosition = 3;
		globalYRotation = 180.0f;
		globalDinamicPosition = 15;
		globalAvalableSpace = 30;
		
		BuildingPlacerRec( globalAvalableSpace, globalDinamicPosition, globalYRotation, globalStaticPosition, buildings);
		
	}
	//T-секции
	public void FiveTBuildingPlacer()
	{
		//обычный пейринг для боковой линии, дальше просто склеиваются два 5-ти секции друг один лдин (друг за другом под 90.0 град)
		
		//растановка зданий для 5 зондой секций.
		
		for (int i = 0; i < Locators5M.Count; i++)//в этот раз ставим задания без рекурсии
		{
			int Ri5 = Random.Range(0, Buildings5m.Count);
			GameObject OUT5 = (GameObject)Instantiate(Buildings5m[Ri5], Locators5M[i].transform.position, Locators5M[i].transform.rotation);
			OUT5.transform.parent = Locators5M[i];
		}
		
		globalStaticPosition = 5; //расчитанное значение, для расположения построек, по-сути статик- это величина, которая не изменяется и всегда должна совпадать с позицией локатора
		globalYRotation = 90.0f;
		globalDinamicPosition = -15; //изначальное значение для начала виртуальной координаты для размещения здания
		globalAvalableSpace = 30;
		
		BuildingPlacerRec( globalAvalableSpace, globalDinamicPosition, globalYRotation, globalStaticPosition, buildings);
		
	}
	
	public void ThreeTBuildingPlacer()
	{
		//растановка зданий для 3 зондой секций.
		
		for (int i = 0; i < Locators5M.Count; i++)//в этот раз ставим задания без рекурсии
		{
			int Ri5 = Random.Range(0, Buildings5m.Count);
			GameObject OUT5 = (GameObject)Instantiate(Buildings5m[Ri5], Locators5M[i].transform.position, Locators5M[i].transform.rotation);
			OUT5.transform.parent = Locators5M[i];
		}
		//уменьшил длину линии 
		globalStaticPosition = 3; //расчитанное значение, для расположения построек, по-сути статик- это величина, которая не изменяется и всегда должна совпадать с позицией локатора
		globalYRotation = 90.0f;
		globalDinamicPosition = -15; //изначальное значение для начала виртуальной координаты для размещения здания
		globalAvalableSpace = 30;
		
		BuildingPlacerRec( globalAvalableSpace, globalDinamicPosition, globalYRotation, globalStaticPosition, buildings);
		
	}
	
	/// <summary>
	/// Special sections use only the 5m and 10m locators and place no recursive line.
	/// </summary>
	public void ThreeTSpecialBuildingPlacer()
	{
		//растановка зданий для 3 зондой секций.
		
		for (int i = 0; i < Locators5M.Count; i++)//в этот раз ставим задания без рекурсии
		{
			int Ri5 = Random.Range(0, Buildings5m.Count);
			GameObject OUT5 = (GameObject)Instantiate(Buildings5m[Ri5], Locators5M[i].transform.position, Locators5M[i].transform.rotation);
			OUT5.transform.parent = Locators5M[i];
		}
		for (int i = 0; i < Locators10M.Count; i++)//в этот раз ставим задания без рекурсии
		{
			int Ri10 = Random.Range(0, Buildings10m.Count);
			GameObject OUT10 = (GameObject)Instantiate(Buildings10m[Ri10], Locators10M[i].transform.position, Locators10M[i].transform.rotation);
			OUT10.transform.parent = Locators10M[i];
		}
		
		
	}
	
	/// <summary>
	/// Turn sections place a random building of the right size at every locator, with no recursion.
	/// Each building is parented to its locator so it follows that locator's transform.
	/// </summary>
	public void FiveTurnBuildungPlacer()
	{
		//растановка зданий для 5 зондой секций.
		
		foreach (Transform l in Locators5M) 
		{
			int Ri5 = Random.Range(0, Buildings5m.Count);
			GameObject OUT5 = (GameObject)Instantiate(Buildings5m[Ri5], l.transform.position, l.transform.rotation);
			OUT5.transform.parent = l;
		}
		foreach(Transform l in Locators10M)
		{
			int Ri10 = Random.Range (0, Buildings10m.Count);
			GameObject OUT10 = (GameObject)Instantiate(Buildings10m[Ri10], l.transform.position, l.transform.rotation);
			OUT10.transform.parent = l;
		}
		foreach(Transform l in Locators15M)
		{
			int Ri15 = Random.Range (0, Buildings15m.Count);
			GameObject OUT15 = (GameObject)Instantiate(Buildings15m[Ri15], l.transform.position, l.transform.rotation);
			OUT15.transform.parent = l;
		}
		
	}
	
	/// <summary>
	/// Ramp sections also use locators only, because the recursive lines are placed at height 0 and
	/// would not follow the slope.
	/// </summary>
	public void RoadUpDown()
	{
		
		foreach (Transform l in Locators5M) 
		{
			int Ri5 = Random.Range(0, Buildings5m.Count);
			GameObject OUT5 = (GameObject)Instantiate(Buildings5m[Ri5], l.transform.position, l.transform.rotation);
			OUT5.transform.parent = l;
		}
		foreach(Transform l in Locators10M)
		{
			int Ri10 = Random.Range (0, Buildings10m.Count);
			GameObject OUT10 = (GameObject)Instantiate(Buildings10m[Ri10], l.transform.position, l.transform.rotation);
			OUT10.transform.parent = l;
		}
		foreach(Transform l in Locators15M)
		{
			int Ri15 = Random.Range (0, Buildings15m.Count);
			GameObject OUT15 = (GameObject)Instantiate(Buildings15m[Ri15], l.transform.position, l.transform.rotation);
			OUT15.transform.parent = l;
		}
		
	}
	
	/// <summary>
	/// Five-to-three transition: 10m lines at offset 3 from z 15, then 15m lines at offset 5 from z
	/// 0. With a start of 15 the first lines end at 5, so a 5m gap is left before the second lines
	/// begin.
	/// </summary>
	public void FiveToThreeBuildingPlacer() //функция для адаптивной секции
	{
		//растановка зданий для 5 зондой секций.
		for (int i = 0; i < Locators5M.Count; i++)//ставим 5-ти метровки, тупо без рекурсии
		{
			int Ri5 = Random.Range(0, Buildings5m.Count);
			GameObject OUT5 = (GameObject)Instantiate(Buildings5m[Ri5], Locators5M[i].transform.position, Locators5M[i].transform.rotation);
			OUT5.transform.parent = Locators5M[i];
		}
		
		//первая только линия
		globalStaticPosition = -3; //расчитанное значение, для расположения построек, по-сути статик- это величина, которая не изменяется и всегда должна совпадать с позицией локатора
		globalYRotation = 0.0f;
		globalDinamicPosition = 15; //изначальное значение для начала виртуальной координаты для размещения здания
		globalAvalableSpace = 10;//для отдельной линии доступно 10m
		
		BuildingPlacerRec( globalAvalableSpace, globalDinamicPosition, globalYRotation, globalStaticPosition, buildings); //вызов рекурсивной функции
		

		//вторая только линия
		globalStaticPosition = 3;
		globalYRotation = 180.0f;
		globalDinamicPosition = 15;
		globalAvalableSpace = 10;
		
		BuildingPlacerRec( globalAvalableSpace, globalDinamicPosition, globalYRotation, globalStaticPosition, buildings);

		//первая линия
		globalStaticPosition = -5; //расчитанное значение, для расположения построек, по-сути статик- это величина, которая не изменяется и всегда должна совпадать с позицией локатора
		globalYRotation = 0.0f;
		globalDinamicPosition = 0; //изначальное значение для начала виртуальной координаты для размещения здания
		globalAvalableSpace = 15;
		
		BuildingPlacerRec( globalAvalableSpace, globalDinamicPosition, globalYRotation, globalStaticPosition, buildings);
		
		//вторая линия
		globalStaticPosition = 5;
		globalYRotation = 180.0f;
		globalDinamicPosition = 0;
		globalAvalableSpace = 15;
		
		BuildingPlacerRec( globalAvalableSpace, globalDinamicPosition, globalYRotation, globalStaticPosition, buildings);
		
	}
	
	/// <summary>
	/// Three-to-five transition: the same layout with offsets 5 and 3 swapped.
	/// </summary>
	public void ThreeToFiveBuildingPlacer() //функция для адаптивной секции
	{
		//растановка зданий для 5 зондой секций.
		for (int i = 0; i < Locators5M.Count; i++)//ставим 5-ти метровки, тупо без рекурсии
		{
			int Ri5 = Random.Range(0, Buildings5m.Count);
			GameObject OUT5 = (GameObject)Instantiate(Buildings5m[Ri5], Locators5M[i].transform.position, Locators5M[i].transform.rotation);
			OUT5.transform.parent = Locators5M[i];
		}
		
		//первая только линия
		globalStaticPosition = -5; //расчитанное значение, для расположения построек, по-сути статик- это величина, которая не изменяется и всегда должна совпадать с позицией локатора
		globalYRotation = 0.0f;
		globalDinamicPosition = 15; //изначальное значение для начала виртуальной координаты для размещения здания
		globalAvalableSpace = 10;//для отдельной линии доступно 10m
		
		BuildingPlacerRec( globalAvalableSpace, globalDinamicPosition, globalYRotation, globalStaticPosition, buildings); //вызов рекурсивной функции
		
		
		//вторая только линия
		globalStaticPosition = 5;
		globalYRotation = 180.0f;
		globalDinamicPosition = 15;
		globalAvalableSpace = 10;
		
		BuildingPlacerRec( globalAvalableSpace, globalDinamicPosition, globalYRotation, globalStaticPosition, buildings);

		//первая линия
		globalStaticPosition = -3; //расчитанное значение, для расположения построек, по-сути статик- это величина, которая не изменяется и всегда должна совпадать с позицией локатора
		globalYRotation = 0.0f;
		globalDinamicPosition = 0; //изначальное значение для начала виртуальной координаты для размещения здания
		globalAvalableSpace = 15;
		
		BuildingPlacerRec( globalAvalableSpace, globalDinamicPosition, globalYRotation, globalStaticPosition, buildings);
		
		//вторая линия
		globalStaticPosition = 3;
		globalYRotation = 180.0f;
		globalDinamicPosition = 0;
		globalAvalableSpace = 15;
		
		BuildingPlacerRec( globalAvalableSpace, globalDinamicPosition, globalYRotation, globalStaticPosition, buildings);
		
	}
	/// <summary>
	/// Blocked three-lane section: each line starts at 5 and covers 20, ending at -15. The first
	/// 10m is left to the 5m locators.
	/// </summary>
	public void ThreeRoutesBlocedBuildingPlacer()
	{
		//растановка зданий для 3 зондой секций.
		for (int i = 0; i < Locators5M.Count; i++)//прямо в этом методе задаем 5-ти метровки, тупо без рекурсии
		{
			int Ri5 = Random.Range(0, Buildings5m.Count);
			GameObject OUT5 = (GameObject)Instantiate(Buildings5m[Ri5], Locators5M[i].transform.position, Locators5M[i].transform.rotation);
			OUT5.transform.parent = Locators5M[i];
		}
		//первая линия
		globalStaticPosition = -3; //расчитанное значение, для расположения построек, по-сути статик- это величина, которая не изменяется и всегда должна совпадать с позицией локатора
		globalYRotation = 0.0f;
		globalDinamicPosition = 5; //изначальное значение для начала виртуальной координаты для размещения здания
		globalAvalableSpace = 20;
		
		BuildingPlacerRec( globalAvalableSpace, globalDinamicPosition, globalYRotation, globalStaticPosition, buildings); //вызов рекурсивной функции
		
		//вторая линия
		globalStaticPosition = 3;
		globalYRotation = 180.0f;
		globalDinamicPosition = 5;
		globalAvalableSpace = 20;
		
		BuildingPlacerRec( globalAvalableSpace, globalDinamicPosition, globalYRotation, globalStaticPosition, buildings);
	}
	
	/// <summary>
	/// Blocked five-lane section: the same 20m lines as the three-lane version, but at offset 5.
	/// </summary>
	public void FiveRoutesBlocedBuildingPlacer() //адаптивная секция 
	{
		//растановка зданий для 5и дорожной секций. с одной открытой дорогой
		for (int i = 0; i < Locators5M.Count; i++) //ставим 5-ти метровки, тупо без рекурсии.
		{
			int Ri5 = Random.Range(0, Buildings5m.Count);
			GameObject OUT5 = (GameObject)Instantiate(Buildings5m[Ri5], Locators5M[i].transform.position, Locators5M[i].transform.rotation);
			OUT5.transform.parent = Locators5M[i];
		}
		//первая линия
		globalStaticPosition = -5; //расчитанное значение, для расположения построек, по-сути статик- это величина, которая не изменяется и всегда должна совпадать с позицией локатора
		globalYRotation = 0.0f;
		globalDinamicPosition = 5; //изначальное значение для начала виртуальной координаты для размещения здания
		globalAvalableSpace = 20;
		
		BuildingPlacerRec( globalAvalableSpace, globalDinamicPosition, globalYRotation, globalStaticPosition, buildings); //вызов рекурсивной функции
		
		//вторая линия
		globalStaticPosition = 5;
		globalYRotation = 180.0f;
		globalDinamicPosition = 5;
		globalAvalableSpace = 20;
		
		BuildingPlacerRec( globalAvalableSpace, globalDinamicPosition, globalYRotation, globalStaticPosition, buildings);
	}

	//метод рекурсии
	private void BuildingPlacerRec( float avalableSpace, float DinamicPosition, float yRotation, float staticPosition, List<GameObject> currentBuildings )
	{//рекурсивный метод рандомной расстановки зданий

		int plasebledValue = -1; //флаг, определяющий выставление значений, в зависимости от поворота секции
		
		// Below 5m no building fits, so the line ends and the gap stays empty. This is the only
		// exit from the recursion.
		if (avalableSpace < 5) 
		{ //конец метода, колл-бэк
			avalableSpace = 0;
			return;
		} 
		else if (avalableSpace < 10 && avalableSpace >= 5) 
		{
			// This removes 10m and 15m prefabs from a copy, for the rest of this line only; the
			// section's other lines start again from the whole list.
			currentBuildings = new List<GameObject>(currentBuildings);
			for (int i = 0; i < currentBuildings.Count; i++) 
			{
				if(currentBuildings[i].gameObject.tag == "Building10" || currentBuildings[i].gameObject.tag == "Building15")
				{
					currentBuildings.RemoveAt(i);
					i--;
				}
			}
		} 
		else if (avalableSpace < 15 && avalableSpace >= 10) 
		{
			// Under 15m left, 15m prefabs are removed from a copy for the rest of the line. With 10
			// to 14 free, a 10m pick always still fits.
			currentBuildings = new List<GameObject>(currentBuildings);
			for (int i = 0; i < currentBuildings.Count; i++) 
			{
				if(currentBuildings[i].gameObject.tag == "Building15")
				{
					currentBuildings.RemoveAt(i);
					i--;
				}
			}
		}
		
		
		// Random.Range with int bounds excludes the upper bound, so the index is always valid
		// while the list is not empty.
		randomBuilding = Random.Range( 0, currentBuildings.Count ); //получаем случайный индекс зданий из массива buildings, как новый префаб здания для расстановки в виртуальной проекции

		// The prefab is created at the origin with the section's rotation; local rotation and
		// position are overwritten below, once it is parented to buildingsContainer.
		myBuilding = (GameObject)Instantiate(currentBuildings[randomBuilding],  Vector3.zero, transform.rotation);//создаем из префаба новый объект, без трансформации
		myBuilding.transform.parent = buildingsContainer;//ставим в объект контейнера, для отражения в сцене

		buildingRotation = Quaternion.Euler(0, yRotation, 0);//переменная с локальным вращением для локальной трансформации(внутри контейнарного объекта)
		myBuilding.transform.localRotation = buildingRotation;//применяем переменную локального ращения			

		// Only yRotation 0, 90 and 180 are handled. A 90 line runs along x with plasebledValue +1;
		// a 180 line runs along z with -1. Any other angle leaves the building at the origin.
		if (yRotation == 90.0f) 
		{
			plasebledValue = 1;
			myBuilding.transform.localPosition = new Vector3(DinamicPosition, 0.0f, globalStaticPosition); //позиционируем в сцене, в зависимости от флага принадлежности ротации объекта (контейнера)
		}
		if (yRotation == 180.0f) 
		{
			plasebledValue = -1;
			myBuilding.transform.localPosition = new Vector3(globalStaticPosition, 0.0f, DinamicPosition);//позиционируем в сцене, в зависимости от флага принадлежности ротации объекта (контейнера)
		}
			
		// The tag of the chosen prefab decides how much space is used. A prefab without one of the
		// three tags uses no space and does not move the position, so the recursion only ends once
		// tagged buildings have filled the line.
		if (currentBuildings[randomBuilding].gameObject.tag == "Building5") 
		{//если полученный объект в массиве тага - 5м, увеличиваем показатель изначальной позиции и уменьшем размер виртуального пространства
			zFactor = 5;
			
			avalableSpace -= zFactor;
			DinamicPosition += zFactor*plasebledValue; //дистанцируем изначальную точку позиции
		} 
		else if (currentBuildings[randomBuilding].gameObject.tag == "Building10") 
		{
			zFactor = 10;
			avalableSpace -= zFactor;
			DinamicPosition += zFactor*plasebledValue;
		} 
		else if (currentBuildings[randomBuilding].gameObject.tag == "Building15") 
		{
			zFactor = 15;
			avalableSpace -= zFactor;
			DinamicPosition += zFactor*plasebledValue;
		}
		
		// For yRotation 0 the position is set after the shift, so the building sits at the far end
		// of the span it uses. Example: DinamicPosition 15, a 10m building gives 15 + 10 * -1 = 5,
		// so it is placed at z = 5 and the next call starts from 5 with 20 left. For 90 and 180
		// the position is set before the shift, at the near end.
		if (yRotation == 0) 
		{
			plasebledValue = -1; 
			myBuilding.transform.localPosition = new Vector3(globalStaticPosition, 0.0f, DinamicPosition);//позиционируем в сцене, в зависимости от флага принадлежности ротации объекта (контейнера)
		}

		BuildingPlacerRec( avalableSpace, DinamicPosition, yRotation, staticPosition, currentBuildings ); //вызов рекурсии, коллбек.
	}   

	/// <summary>
	/// Height of a coin or power-up at distance z along a ramp. The section is 30 long and 5 high;
	/// heightMap holds 31 samples, one per unit. The two samples around z are averaged. z must lie
	/// in 0..30, or the index leaves the array. Example for G3U at z 12.4: (heightMap[13] 2.97 +
	/// heightMap[12] 3.19) / 2 = 3.08, plus 0.5 gives 3.58.
	/// </summary>
	float GetCollectableHeightByZ(float z)
	{
		//дистанция секции 30, высота 5, 31 точка значений высоты
		//z -> from 0 to 30
		//height = linearValue + 0.5
		if (currentSectionType == SectionType.G3U || currentSectionType == SectionType.G5U)
			return (heightMap[(int)Mathf.Ceil(z)] + heightMap[(int)Mathf.Floor(z)]) / 2 + COIN_HEIGHT;
		else if (currentSectionType == SectionType.G3D || currentSectionType == SectionType.G5D)
			return (heightMap[(30 - (int)Mathf.Ceil(z))] + heightMap[(30 - (int)Mathf.Floor(z))]) / 2 + COIN_HEIGHT;
		else
			return COIN_HEIGHT;
	}
	
	/// <summary>
	/// Same ramp lookup as for collectables, but obstacles sit 0.2 above the road instead of
	/// COIN_HEIGHT. On flat sections the height is 0.2.
	/// </summary>
	float GetObstacleHeightByZ(float z)
	{
		//дистанция секции 30, высота 5, 31 точка значений высоты
		//z -> from 0 to 30
		//height = linearValue + 0.2
		if (currentSectionType == SectionType.G3U || currentSectionType == SectionType.G5U)
			return (heightMap[(int)Mathf.Ceil(z)] + heightMap[(int)Mathf.Floor(z)]) / 2 + 0.2f;
		else if (currentSectionType == SectionType.G3D || currentSectionType == SectionType.G5D)
			return (heightMap[(30 - (int)Mathf.Ceil(z))] + heightMap[(30 - (int)Mathf.Floor(z))]) / 2 + 0.2f;
		else
			return 0.2f;
	}
	
	/// <summary>
	/// Empty lists are skipped, so an empty obstacle list never reaches PlaceObstacles.
	/// </summary>
	public void PlaceObjects(List<CollectableAbstract> collectables, List<ObstacleAbstract> obstacles)
	{
		if (collectables.Count > 0)
		{
			PlaceCollectables(collectables);
		}
		if (obstacles.Count > 0)
		{
			PlaceObstacles(obstacles);
		}
	}
	
	//методы расстановки монет и препятствий
	public void PlaceCollectables(List<CollectableAbstract> collectables)
	{
		foreach(CollectableAbstract c in collectables)
		{
			if (c.type == Collectable.CollectableTypes.COIN)
			{
				// Collectable data is stored in tenths, so it is divided by 10. Example: c.x 150
				// gives lane x 15; c.z 120 gives local z -12. The height lookup uses the positive
				// 12.
				vz.x = Mathf.Round( c.x / 10);
				vz.z = - ( c.z / 10 );
				vz.y = GetCollectableHeightByZ(c.z / 10);

                // Coins come from CoinPool instead of being instantiated. The pooled object is
                // re-parented and placed, and its world rotation is set to match the container.
                c.ObjectOnScene = CoinPool._.GetCoin();
                TMP_TRANS = c.ObjectOnScene.transform;
                TMP_TRANS.parent = objectsContainer;
                TMP_TRANS.localPosition = vz;
                TMP_TRANS.rotation = objectsContainer.transform.rotation;
			}
			else
			{
				switch (c.type)
				{
				case Collectable.CollectableTypes.MAGNET:
					// A magnet that fails the roll is skipped altogether, so no object is created
					// and c.ObjectOnScene is left unset.
					if (!PlaceMagnetOrNot())
					{
						continue;
					}
					goz = PrefabManager.instanse.magnet;
					break;
				case Collectable.CollectableTypes.ENERGY:
					goz = PrefabManager.instanse.energyDrink;
					break;
				case Collectable.CollectableTypes.BALL_STACK:
					goz = PrefabManager.instanse.ballStack;
					break;
				case Collectable.CollectableTypes.WHISTLE:
					goz = PrefabManager.instanse.whistle;
					break;
                case Collectable.CollectableTypes.TUT:
					goz = PrefabManager.instanse.tutorialPoint;
					break;
				case Collectable.CollectableTypes.SPEEDBOOSTER:
					goz = PrefabManager.instanse.speedBooster;
					break;
                case Collectable.CollectableTypes.X2COINS:
					goz = PrefabManager.instanse.x2Coins;
					break;
                case Collectable.CollectableTypes.STADIUM_PORTAL:
					goz = PrefabManager.instanse.StadiumPortal;
					break;
				}

				vz.x = Mathf.Round(c.x / 10);
				vz.z = -(c.z / 10);
				vz.y = GetCollectableHeightByZ(c.z / 10);

                // goz keeps the prefab of the previous item if the type has no case above.
                c.ObjectOnScene = (GameObject)Instantiate(goz, Vector3.zero, objectsContainer.transform.rotation);
				c.ObjectOnScene.transform.parent = objectsContainer;
				c.ObjectOnScene.transform.localPosition = vz;
			}
		}
	}
	
	/// <summary>
	/// In the tutorial run a magnet is always placed. Otherwise it is placed with probability
	/// Perk_ChanceToMeetMagnetFactor, because Random.value lies in 0..1.
	/// </summary>
	public bool PlaceMagnetOrNot()
	{
		if (GameManager.curentGameState == GameManager.GameState.TUTORIAL_RUN)
		{
			return true;
		}
		
		if (Random.value < PlayerController.instance.Perk_ChanceToMeetMagnetFactor)
		{
			return true;
		}
		
		return false;
	}
	
	public void PlaceObstacles(List<ObstacleAbstract> obstacles)
	{
		foreach(ObstacleAbstract o in obstacles)
		{
			switch (o.type)
			{
			case Obstacle.ObstacleTypes.BCNETA:
				goz = PrefabManager.instanse.BCNeta;
				break;
			case Obstacle.ObstacleTypes.STREET_LAMP:
				goz = PrefabManager.instanse.StreetLamp;
				break;
			case Obstacle.ObstacleTypes.WHEELBARROW:
				goz = PrefabManager.instanse.Wheelbarrow;
				break;
			case Obstacle.ObstacleTypes.WHEELBARROW2:
				goz = PrefabManager.instanse.Wheelbarrow2;
				break;
			case Obstacle.ObstacleTypes.UNDER_CONSTRACTION_1:
				goz = PrefabManager.instanse.UnderConstraction1;
				break;
			case Obstacle.ObstacleTypes.UNDER_CONSTRACTION_2:
				goz = PrefabManager.instanse.UnderConstraction2;
				break;
			case Obstacle.ObstacleTypes.BICYCLE:
				goz = PrefabManager.instanse.Bicycle;
				break;
			case Obstacle.ObstacleTypes.BICYCLE_ROW:
				goz = PrefabManager.instanse.BicycleRow;
				break;
			case Obstacle.ObstacleTypes.BUS:
				goz = PrefabManager.instanse.Bus;
				break;
			case Obstacle.ObstacleTypes.BUS_STOP:
				goz = PrefabManager.instanse.BusStop;
				break;
			case Obstacle.ObstacleTypes.CROWD:
				goz = PrefabManager.instanse.crowd;
				break;
			case Obstacle.ObstacleTypes.CAFE1:
				goz = PrefabManager.instanse.Cafe1;
				break;
			case Obstacle.ObstacleTypes.CAFE2:
				goz = PrefabManager.instanse.Cafe2;
				break;
			case Obstacle.ObstacleTypes.Cafe3:
				goz = PrefabManager.instanse.Cafe3;
				break;
			case Obstacle.ObstacleTypes.Cafe4:
				goz = PrefabManager.instanse.Cafe4;
				break;
			case Obstacle.ObstacleTypes.MAP_SIGN1:
				goz = PrefabManager.instanse.MapSign1;
				break;
			case Obstacle.ObstacleTypes.MAP_SIGN2:
				goz = PrefabManager.instanse.MapSign2;
				break;
			case Obstacle.ObstacleTypes.MINIBUS:
				goz = PrefabManager.instanse.Minibus;
				break;
			case Obstacle.ObstacleTypes.MOPED:
				goz = PrefabManager.instanse.Moped;
				break;
			case Obstacle.ObstacleTypes.SEDAN:
				goz = PrefabManager.instanse.Sedan;
				break;
			case Obstacle.ObstacleTypes.TRAFFIC_LIGHT1:
				goz = PrefabManager.instanse.TrafficLight;
				break;
			case Obstacle.ObstacleTypes.TRASH_CAN_BIG:
				goz = PrefabManager.instanse.TrashCanBig;
				break;
			case Obstacle.ObstacleTypes.TRASH_CAN_BIG2:
				goz = PrefabManager.instanse.TrashCanBig2;
				break;
			case Obstacle.ObstacleTypes.TRASH_CAN_BIG3:
				goz = PrefabManager.instanse.TrashCanBig3;
				break;
			case Obstacle.ObstacleTypes.TRASH_CAN_SMALL:
				goz = PrefabManager.instanse.TrashCanSmall;
				break;
			case Obstacle.ObstacleTypes.UNDER_CONSTRACTION_3:
				goz = PrefabManager.instanse.UnderConstraction3;
				break;
			case Obstacle.ObstacleTypes.UNDER_CONSTRACTION_4:
				goz = PrefabManager.instanse.UnderConstraction4;
				break;
			case Obstacle.ObstacleTypes.UNDER_CONSTRACTION_5:
				goz = PrefabManager.instanse.UnderConstraction5;
				break;
			case Obstacle.ObstacleTypes.UNDER_CONSTRACTION_6:
				goz = PrefabManager.instanse.UnderConstraction6;
				break;
			case Obstacle.ObstacleTypes.BUSH:
				goz = PrefabManager.instanse.Bush;
				break;
			case Obstacle.ObstacleTypes.Bush2:
				goz = PrefabManager.instanse.Bush2;
				break;
			case Obstacle.ObstacleTypes.Bush3:
				goz = PrefabManager.instanse.Bush3;
				break;
			case Obstacle.ObstacleTypes.Car_Hatchback:
				goz = PrefabManager.instanse.Hatchback;
				break;
			case Obstacle.ObstacleTypes.Car_Taxi:
				goz = PrefabManager.instanse.Taxi;
				break;
			case Obstacle.ObstacleTypes.Enemy_Run:
				goz = PrefabManager.instanse.EnemyRun;
				break;
			case Obstacle.ObstacleTypes.Enemy_Slide:
				goz = PrefabManager.instanse.enemySlide;
				break;
			case Obstacle.ObstacleTypes.Female:
				goz = PrefabManager.instanse.Female;
				break;
			case Obstacle.ObstacleTypes.Male:
				goz = PrefabManager.instanse.Male;
				break;
			case Obstacle.ObstacleTypes.Flower_Pot:
				goz = PrefabManager.instanse.Flowers;
				break;
			case Obstacle.ObstacleTypes.Flower_Pot2:
				goz = PrefabManager.instanse.Flowers2;
				break;
			case Obstacle.ObstacleTypes.Flower_Pot3:
				goz = PrefabManager.instanse.Flowers3;
				break;
			case Obstacle.ObstacleTypes.Flower_Stall_1:
				goz = PrefabManager.instanse.FlowerStall1;
				break;
			case Obstacle.ObstacleTypes.Flower_Stall_2:
				goz = PrefabManager.instanse.FlowerStall2;
				break;
			case Obstacle.ObstacleTypes.Food_Stall_1:
				goz = PrefabManager.instanse.FoodStall1;
				break;
			case Obstacle.ObstacleTypes.Food_Stall_2:
				goz = PrefabManager.instanse.FoodStall2;
				break;
			case Obstacle.ObstacleTypes.Moped_Moving:
				goz = PrefabManager.instanse.MopedMoving;
				break;
			case Obstacle.ObstacleTypes.People_With_Glass:
				goz = PrefabManager.instanse.GlassPeople;
				break;
			case Obstacle.ObstacleTypes.Pillar:
				goz = PrefabManager.instanse.Pillar;
				break;
			case Obstacle.ObstacleTypes.Truck_Food:
				goz = PrefabManager.instanse.TruckFood;
				break;
			case Obstacle.ObstacleTypes.Truck_Small:
				goz = PrefabManager.instanse.TruckSmall;
				break;
			case Obstacle.ObstacleTypes.T_Sign:
				goz = PrefabManager.instanse.TSign;
				break;
			case Obstacle.ObstacleTypes.T_Sign2:
				goz = PrefabManager.instanse.TSign2;
				break;
			case Obstacle.ObstacleTypes.Barrier1:
				goz = PrefabManager.instanse.Barrier1;
				break;
			case Obstacle.ObstacleTypes.Barrier2:
				goz = PrefabManager.instanse.Barrier2;
				break;
			case Obstacle.ObstacleTypes.Barrier3:
				goz = PrefabManager.instanse.Barrier3;
				break;
			case Obstacle.ObstacleTypes.Blocking_Road:
				goz = PrefabManager.instanse.BlockingRoad;
				break;
			case Obstacle.ObstacleTypes.FallingTree:
				goz = PrefabManager.instanse.FallingTree;
				break;
			case Obstacle.ObstacleTypes.Gate2:
				goz = PrefabManager.instanse.Gate2;
				break;
			case Obstacle.ObstacleTypes.Electric_Gate_Close:
				goz = PrefabManager.instanse.ElectricGateClose;
				break;
			case Obstacle.ObstacleTypes.Electric_Gate_Open:
				goz = PrefabManager.instanse.ElectricGateOpen;
				break;
			case Obstacle.ObstacleTypes.Door1:
				goz = PrefabManager.instanse.door1;
				break;
			case Obstacle.ObstacleTypes.Door2:
				goz = PrefabManager.instanse.door2;
				break;
			case Obstacle.ObstacleTypes.Half_Hanging1:
				goz = PrefabManager.instanse.halfHanging1;
				break;
			case Obstacle.ObstacleTypes.Half_Hanging2:
				goz = PrefabManager.instanse.halfHanging2;
				break;
			case Obstacle.ObstacleTypes.Hanging1:
				goz = PrefabManager.instanse.hanging1;
				break;
			case Obstacle.ObstacleTypes.Hanging2:
				goz = PrefabManager.instanse.hanging2;
				break;
			case Obstacle.ObstacleTypes.Side_Building:
				goz = PrefabManager.instanse.sideBuilding;
				break;
			case Obstacle.ObstacleTypes.Sign1:
				goz = PrefabManager.instanse.sign1;
				break;
			case Obstacle.ObstacleTypes.Sign2:
				goz = PrefabManager.instanse.sign2;
				break;
			case Obstacle.ObstacleTypes.HuemanStatue1:
				goz = PrefabManager.instanse.huemanStatue1;
				break;
			case Obstacle.ObstacleTypes.HuemanStatue2:
				goz = PrefabManager.instanse.huemanStatue2;
				break;
			case Obstacle.ObstacleTypes.HuemanStatue3:
				goz = PrefabManager.instanse.huemanStatue3;
				break;
			case Obstacle.ObstacleTypes.Train:
				goz = PrefabManager.instanse.train;
				break;
			case Obstacle.ObstacleTypes.BenchMosaic1:
				goz = PrefabManager.instanse.BenchMosaic1;
				break;
			case Obstacle.ObstacleTypes.BenchMosaic2:
				goz = PrefabManager.instanse.BenchMosaic2;
				break;
			case Obstacle.ObstacleTypes.BenchMosaic3:
				goz = PrefabManager.instanse.BenchMosaic3;
				break;
			case Obstacle.ObstacleTypes.BenchMosaic4:
				goz = PrefabManager.instanse.BenchMosaic4;
				break;
			case Obstacle.ObstacleTypes.Guell_Boulder:
				goz = PrefabManager.instanse.Boulder;
				break;
		case Obstacle.ObstacleTypes.Guell_Bush1:
				goz = PrefabManager.instanse.GuellBush1;
				break;
		case Obstacle.ObstacleTypes.Guell_Bush2:
				goz = PrefabManager.instanse.GuellBush2;
				break;
		case Obstacle.ObstacleTypes.Guell_Bush3:
				goz = PrefabManager.instanse.GuellBush3;
				break;
		case Obstacle.ObstacleTypes.Guell_Trash:
				goz = PrefabManager.instanse.GuellTrash;
				break;
		case Obstacle.ObstacleTypes.GuellTrunk:
				goz = PrefabManager.instanse.GuellTrunk;
				break;
		case Obstacle.ObstacleTypes.PalmTree:
				goz = PrefabManager.instanse.PalmTree;
				break;
		case Obstacle.ObstacleTypes.StoneBench:
				goz = PrefabManager.instanse.StoneBench;
				break;
			}
			
			// Hanging obstacles ignore o.x and are always centred at x 15.
			if (o.type == Obstacle.ObstacleTypes.Hanging1 || o.type == Obstacle.ObstacleTypes.Hanging2 || o.type == Obstacle.ObstacleTypes.Half_Hanging2 || o.type == Obstacle.ObstacleTypes.Half_Hanging1)    
			{
				vz.x = 15;
			}
			else if (o.type == Obstacle.ObstacleTypes.Side_Building || o.type == Obstacle.ObstacleTypes.Door1 || o.type == Obstacle.ObstacleTypes.Door2)
			{
				// Side buildings and doors go to one side of the centre line: o.x below 150 gives
				// 13, otherwise 17.
				if (o.x < 150)
					vz.x = 13;
				else
					vz.x = 17;
			}
			else if (o.type == Obstacle.ObstacleTypes.Sign1 || o.type == Obstacle.ObstacleTypes.Sign2)
			{
				// Signs use the same split at 150, but sit 2.5 from centre instead of 2.
				if (o.x < 150)
					vz.x = 12.5f;
				else
					vz.x = 17.5f;
			}
			else
				vz.x = Mathf.Round(o.x / 10);
				
			vz.z = - ( o.z / 10 );
			vz.y = GetObstacleHeightByZ(o.z / 10);
			// o.rotate is added to the section's yaw, so the obstacle turns with the section.
			// vz2.x and vz2.z stay zero.
			vz2.y = o.rotate;
			o.ObjectOnScene = (GameObject)Instantiate(goz, Vector3.zero, Quaternion.Euler(transform.rotation.eulerAngles + vz2));
			o.ObjectOnScene.transform.parent = objectsContainer;
			o.ObjectOnScene.transform.localPosition = vz;
			
			// Only MOVE is copied to the Obstacle component. Other move types leave the prefab's
			// own value in place.
			if (o.move == Obstacle.MoveTypes.MOVE)
			{
				o.ObjectOnScene.GetComponent<Obstacle>().move = o.move;
			}
		}
	}
}
