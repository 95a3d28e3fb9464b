/*
 * Lays out one row per run in a scroll view, stacking prefab instances downward from a fixed start
 * and growing the content height to fit. AddRunUiEllement advances a shared position cursor and
 * content height, and Reset destroys the rows and rewinds both. DefineScrollPosition must run
 * before ScrollTo, which only applies the stored offset.
 */
using UnityEngine;

public class RunsScrn_Actions : MonoBehaviour
{
    public RectTransform scrollContent;
    public static RunsScrn_Actions Instance;

	public Transform RunsContainer;

    public GameObject firstRunUiElement;
	private GameObject tempRunUiElement;
    private float gap = 25;
	private float runUiElementHeight; 
	private Vector3 runUiElementCurrentPos;
	private Vector2 scrollContentSize;
	private Vector2 scrollContentPos;


	void Awake()
	{
        Instance = this;
        // Row pitch is row height plus gap: 329 + 25 = 354. Start sets the same value again.
        runUiElementHeight = 329 + gap;
	}

	void Start () 
	{
        scrollContentSize = scrollContent.sizeDelta;
		scrollContentSize.y = 312f;
		runUiElementHeight = 329f + gap;
		runUiElementCurrentPos = new Vector3 (0f ,-155f ,0f);
		scrollContentPos = scrollContent.anchoredPosition;
		scrollContentPos.y = 0;
	}

    public void Reset()
    {
        //Destroy displayed values
        foreach (Transform Run in RunsContainer)
        {
			Destroy(Run.gameObject);
			
        }
		//Restore needed values
		runUiElementCurrentPos = new Vector3 (0f ,-155f ,0f);
		scrollContentSize.y = 312f; 
    }	

	public void AddRunUiEllement(RunAbstract run)
	{
		// The grown height reaches scrollContent only here, so after Reset the smaller size
		// appears when the first new row is added.
		scrollContentSize.y += runUiElementHeight;
		scrollContent.sizeDelta = scrollContentSize;
		
		tempRunUiElement =  Instantiate(PrefabManager.instanse.runItemElement, transform.position, transform.rotation) as GameObject;
		tempRunUiElement.transform.SetParent(RunsContainer,false);
		tempRunUiElement.GetComponent<RectTransform>().anchoredPosition = runUiElementCurrentPos;
		runUiElementCurrentPos.y -= runUiElementHeight;

		tempRunUiElement.GetComponent<RunUIElement>().SetView(run);
	}

	public void DefineScrollPosition(int runIndex)
	{
		// Offset of the given row from the top, for example index 2 gives 2 × 354 = 708.
		scrollContentPos.y = runUiElementHeight * runIndex;
	}
		
	public void ScrollTo()
	{
		scrollContent.anchoredPosition = scrollContentPos;
	}


}
