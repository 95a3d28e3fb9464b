using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// The Save Me offer that the cup run's and the practice run's screens share: when the runner is
/// down it is offered for RetryRunCost coins until its time runs out. Paid, the run goes on with
/// the short god mode of Save Me; declined or run out, each run ends its own way.
/// </summary>
public abstract class SaveMeController : MonoBehaviour
{
	public GameObject saveMeScreen;
	/// <summary>
	/// Filled while the Save Me offer runs out.
	/// </summary>
	public Image saveMeTimer;
	public float saveMeTime = 5f;

	public void ShowSaveMeScreen()
	{
		saveMeScreen.SetActive(true);
		AudioManager.Instance.StopWatch(true);
		StopCoroutine("SaveMeCountdown");
		StartCoroutine("SaveMeCountdown");
	}

	IEnumerator SaveMeCountdown()
	{
		float left = saveMeTime;
		while (left > 0f)
		{
			saveMeTimer.fillAmount = left / saveMeTime;
			yield return null;
			left -= Time.deltaTime;
		}
		saveMeTimer.fillAmount = 0f;
		SaveMeDeclined();
	}

	/// <summary>
	/// Save Me button: without the coins the store opens; with them the run goes on, with the
	/// short god mode of Save Me.
	/// </summary>
	public void SaveMe()
	{
		int cost = DAO.Settings.RetryRunCost;
		if (DAO.TotalCoinsCollected < cost)
		{
			CrossSceneUIHandler.Instance.showStore(CrossSceneUIHandler.ShopStates.COINS);
			return;
		}

		CloseSaveMe();

		DAO.TotalCoinsCollected -= cost;
		BI._.Wallet_Withdraw(cost, "Save Me", "CYRATIA Coins");
		CrossSceneUIHandler.Instance.UpdateCoinsAmount();

		OnSaved();
		PlayerController.instance.Revive();

		RunManager.instance.saveMeOn = true;
		RunManager.instance.ActivateGodMode(false);
	}

	/// <summary>The run's own part of going on after Save Me, before the runner gets up.</summary>
	protected abstract void OnSaved();

	/// <summary>
	/// Close button of Save Me, and the end of its time.
	/// </summary>
	public abstract void SaveMeDeclined();

	protected void CloseSaveMe()
	{
		StopCoroutine("SaveMeCountdown");
		AudioManager.Instance.StopWatch(false);
		saveMeScreen.SetActive(false);
	}
}
