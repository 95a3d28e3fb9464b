/*
 * Tutorial checkpoint: the first Player entry pauses the game and starts the tutorial animation.
 * If the tutorial was retried, Start disables the point and its trigger returns early.
 */
using UnityEngine;

public class TutorialPoint : Collectable
{
    private bool triggered;

	void Start ()
	{
		if(Tutorial.Instance.tutRetryed)
		{
			this.gameObject.SetActive(false);
		}

		this.type = Collectable.CollectableTypes.TUT;	
	}

    void OnTriggerEnter(Collider col)
    {
		if(Tutorial.Instance.tutRetryed)
		{
			return;
		}

        if (!triggered)
        {
            if (col.transform.gameObject.tag == "Player")
            {
                triggered = true;
                GameManager.Instance.TutorialPointPause();
                Tutorial.Instance.tutorialPointOn = true;
                Tutorial.Instance.PlayTutAnim();
            }
        }
    }
}
