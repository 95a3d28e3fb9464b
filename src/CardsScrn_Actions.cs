using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Gift cards screen of the main menu. Each card is scratched on the draw pad; once enough of it
/// is uncovered the whole card is shown, with the prize drawn from the settings' gift card
/// prizes, and claiming the prize uses up the card.
/// </summary>
public class CardsScrn_Actions : MonoBehaviour
{
    public static CardsScrn_Actions instance;

    public Animator uiAnimator;
    public GameObject cardsScreen;

    public Text giftCardsCountText;
    public GameObject noCardsView;
    public GameObject cardView;
    public GameObject lastCardHeader;

    public draw scratchPad;
    public Text prizeText;
    public GameObject coinsIcon;
    public GameObject magnetsIcon;
    public GameObject energyDrinksIcon;
    public GameObject x2Icon;
    public GameObject claimScreen;

    public GameObject tutFillLuckyPopup;
    public GameObject cardsHandTut;

    /// <summary>Part of the card that must be scratched before the whole card is shown.</summary>
    const float DISCOVER_PART = 0.5f;

    bool cardsScrnOn;
    bool discovered;
    JSONNode prize;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        UpdateGiftCardsCount();
    }

    public void CardsScrnToggle(bool on)
    {
        if (on && !cardsScrnOn)
        {
            cardsScreen.SetActive(true);
            uiAnimator.Play("cards scrn in", 0);
            cardsScrnOn = true;
            UpdateGiftCardsCount();
            PrepareCard();
        }
        else if (!on && cardsScrnOn)
        {
            uiAnimator.Play("cards scrn out", 0);
            cardsScrnOn = false;
        }
    }

    public void UpdateGiftCardsCount()
    {
        int count = DAO.TotalGiftCardsCollected;
        giftCardsCountText.text = count.ToString();
        noCardsView.SetActive(count < 1);
        cardView.SetActive(count > 0);
        lastCardHeader.SetActive(count == 1);
    }

    /// <summary>Collect button: the gift cards friends sent are added to the player's cards.</summary>
    public void OnCollectGiftsClicked()
    {
        DAO.TotalGiftCardsCollected += DDB._.CollectGiftCards();
        DAO.Instance.LOCAL.SaveAll(true);
        UpdateGiftCardsCount();
        PrepareCard();
    }

    /// <summary>A fresh card: the pad is covered again and a prize is drawn.</summary>
    void PrepareCard()
    {
        discovered = false;
        claimScreen.SetActive(false);

        Texture2D pad = scratchPad.img.texture as Texture2D;
        if (pad != null)
        {
            for (int y = 0; y < pad.height; y++)
                for (int x = 0; x < pad.width; x++)
                    pad.SetPixel(x, y, Color.clear);
            pad.Apply();
        }

        JSONNode prizes = DAO.Settings.GiftCardPrizes;
        prize = prizes[Random.Range(0, prizes.Count)];
    }

    /// <summary>While a card is being scratched, counts the scratched part of the pad.</summary>
    void Update()
    {
        if (!cardsScrnOn || discovered || DAO.TotalGiftCardsCollected < 1)
            return;

        if (Input.GetMouseButtonDown(0))
            AudioManager.Instance.ScratchFX(true);
        if (Input.GetMouseButtonUp(0))
            AudioManager.Instance.ScratchFX(false);
        if (!Input.GetMouseButton(0))
            return;

        Texture2D pad = scratchPad.img.texture as Texture2D;
        if (pad == null)
            return;

        int scratched = 0;
        Color[] pixels = pad.GetPixels();
        foreach (Color c in pixels)
        {
            if (c.a > 0f)
                scratched++;
        }

        if (scratched >= pixels.Length * DISCOVER_PART)
            OnCardDiscovered();
    }

    void OnCardDiscovered()
    {
        discovered = true;
        scratchPad.OnImageDiscovered();
        AudioManager.Instance.ScratchFX(false);

        string type = prize["t"].Value;
        prizeText.text = prize["a"].Value;
        magnetsIcon.SetActive(type == "magnets");
        energyDrinksIcon.SetActive(type == "energy-drinks");
        x2Icon.SetActive(type == "x2");
        coinsIcon.SetActive(type != "magnets" && type != "energy-drinks" && type != "x2");
        claimScreen.SetActive(true);
        uiAnimator.Play("claim scrn in", 0);
    }

    /// <summary>Claim button. The out clip ends in AnimationEvents.OnClaimScreenHidden.</summary>
    public void OnClaimClicked()
    {
        uiAnimator.Play("claim scrn out", 0);
    }

    /// <summary>The prize is paid and the card used up; the next card, if any, is ready.</summary>
    public void OnPrizeClaimed()
    {
        int amount = prize["a"].AsInt;
        switch (prize["t"].Value)
        {
            case "magnets":
                DAO.TotalMagnetsCollected += amount;
                break;
            case "energy-drinks":
                DAO.TotalEnergyDrinksCollected += amount;
                break;
            case "x2":
                DAO.TotalX2CoinsCollected += amount;
                break;
            default:
                DAO.TotalCoinsCollected += amount;
                BI._.Wallet_Deposit(amount, "Gift Card", "CYRATIA Coins");
                CrossSceneUIHandler.Instance.UpdateMultiCoinsAmount(10);
                break;
        }

        DAO.TotalGiftCardsCollected--;
        DAO.Instance.LOCAL.SaveAll(true);

        claimScreen.SetActive(false);
        UpdateGiftCardsCount();
        if (DAO.TotalGiftCardsCollected > 0)
            PrepareCard();
    }

    /// <summary>Animation event of the cards screen: the "fill your lucky card" tutorial popup.</summary>
    public void ShowTutFillLuckyPopup()
    {
        tutFillLuckyPopup.SetActive(true);
    }

    /// <summary>Animation event of the cards screen: the hand that shows how to scratch.</summary>
    public void ShowCardsHandTut()
    {
        cardsHandTut.SetActive(true);
    }

    /// <summary>Got-it button of the tutorial popups.</summary>
    public void HideTuts()
    {
        tutFillLuckyPopup.SetActive(false);
        cardsHandTut.SetActive(false);
    }
}
