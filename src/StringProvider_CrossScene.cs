/*
 * Fills the store's UI labels in one pass from three sources. Localized strings come from
 * DAO.Language by key, medikit and special-offer values come from DAO.Settings, and prices and
 * pack values come from IAP. SetStrings reads all three directly, so they must be loaded first. It
 * expects MedikKits to hold at least three entries and SpecialOffers to hold both offer keys.
 */
using UnityEngine;
using UnityEngine.UI;

public class StringProvider_CrossScene : MonoBehaviour 
{

	public Text Store_CoinsBTN;
	public Text Store_EnergyBTN;
	public Text Store_DealsBTN;

	public Text GetChips;

    // CHIPS COUNT POPUP
    public Text pack1;
	public Text pack2;
	public Text pack3;
	public Text pack4;
	public Text pack5;
	public Text pack6;
	public Text mostPopular;
	public Text bestvalue;
	
    // CHIPS CLICK CONFIRM POPUP
	public Text ccTxt1;
	public Text ccTxt2;
	public Text ccTxt3;
	public Text ccTxt4;
	public Text ccTxt5;
	public Text ccTxt6;



	public Text MK_1_Name;
	public Text MK_1_NrgTxt;
	public Text MK_1_EnergyAmount;
	public Text MK_1_Price;

	public Text MK_2_Name;
    public Text MK_2_NrgTxt;
    public Text MK_2_EnergyAmount;
	public Text MK_2_Price;
    public Text MK_2_XCounter;

	public Text MK_3_Name;
    public Text MK_3_NrgTxt;
    public Text MK_3_EnergyAmount;
	public Text MK_3_Price;
    public Text MK_3_XCounter;

	public Text NoOffers;

	public Text SO_1_Name;
    public Text SO_1_Ribon;
	public Text SO_1_Desc;
	public Text SO_1_OldValue;
	public Text SO_1_NewValue;
	public Text SO_1_Price;
	public Text SO_1_ConsTXT;

	public Text SO_2_Name;
    public Text SO_2_Ribon;
	public Text SO_2_Desc;
	public Text SO_2_OldValue;
	public Text SO_2_NewValue;
	public Text SO_2_Price;
	public Text SO_2_ConsTXT;
    
    public void SetStrings() 
	{

		// Each label is assigned in turn, so a missing Text reference stops the method there and
		// leaves every later label unset.
		Store_CoinsBTN.text = DAO.Language.GetString ("only-coins");
		Store_EnergyBTN.text = DAO.Language.GetString ("fitness");
		Store_DealsBTN.text = DAO.Language.GetString ("deals");
				
        // CHIPS COUNT POPUP
		GetChips.text = DAO.Language.GetString("get-chips-title");
		pack1.text = DAO.Language.GetString ("pack1-btn");
		pack2.text = DAO.Language.GetString ("pack2-btn");
		pack3.text = DAO.Language.GetString ("pack3-btn");
		pack4.text = DAO.Language.GetString ("pack4-btn");
		pack5.text = DAO.Language.GetString ("pack5-btn");
		pack6.text = DAO.Language.GetString ("pack6-btn");

        // CHIPS CLICK CONFIRM POPUP

        ccTxt1.text = DAO.Language.GetString("only-coins");
        ccTxt2.text = DAO.Language.GetString("only-coins");
        ccTxt3.text = DAO.Language.GetString("only-coins");
        ccTxt4.text = DAO.Language.GetString("only-coins");
        ccTxt5.text = DAO.Language.GetString("only-coins");
        ccTxt6.text = DAO.Language.GetString("only-coins");

        // popular best
        mostPopular.text = DAO.Language.GetString("most-popular");
        bestvalue.text = DAO.Language.GetString("best-value");

		
            MK_1_Name.text = DAO.Language.GetString ("energy-pack");
			// Pack 1's energy label uses the "fitness" key, the same as the energy store button,
			// while packs 2 and 3 use "energy-pack".
			MK_1_NrgTxt.text = DAO.Language.GetString ("fitness");
			// Energy shown is the kit's "h" value times 30, so a kit with h of 2 shows "+60".
			MK_1_EnergyAmount.text = "+" + DAO.Settings.MedikKits [0] ["h"].AsInt * 30;
			// Prices for the medikit packs are the raw "p" strings from settings, not store price
			// labels.
			MK_1_Price.text = DAO.Settings.MedikKits [0] ["p"].Value;
			MK_2_Name.text =DAO.Language.GetString("medikits-pack2");
            MK_2_NrgTxt.text = DAO.Language.GetString("energy-pack");
            MK_2_EnergyAmount.text = "+" + DAO.Settings.MedikKits[1]["h"].AsInt * 30;
        
        MK_2_Price.text = DAO.Settings.MedikKits[1]["p"].Value;
            // The counter shows the raw "h" value, while the amount label above shows it times 30.
            MK_2_XCounter.text = DAO.Settings.MedikKits[1]["h"].Value;
            MK_3_Name.text = DAO.Language.GetString ("medikits-pack3");
            MK_3_NrgTxt.text = DAO.Language.GetString("energy-pack");
            MK_3_EnergyAmount.text = "+" +  DAO.Settings.MedikKits[2]["h"].AsInt * 30;

        MK_3_Price.text = DAO.Settings.MedikKits[2]["p"].Value;
            MK_3_XCounter.text = DAO.Settings.MedikKits[2]["h"].Value;
        NoOffers.text = DAO.Language.GetString ("no-offers");



		// Each special-offer block reads its old value from its own SpecialOffers key and its
		// ribbon text from its own language key.
		SO_1_Name.text = DAO.Language.GetString ("starter-pack-name");
        SO_1_Ribon.text = DAO.Language.GetString("off50");
        SO_1_Desc.text = DAO.Language.GetString ("starter-pack-desc");
		SO_1_OldValue.text = DAO.Settings.SpecialOffers ["starter-pack"]["old-value"].Value;
		// The new value and price come from IAP while the old value comes from settings, so the
		// two sides of an offer are read from different sources.
		SO_1_NewValue.text =  IAP.Pack_starter_Value.ToString();
		SO_1_Price.text = IAP.Instance.Product_STARTER_DEAL.GetPriceLabel();
		SO_1_ConsTXT.text = DAO.Language.GetString ("only-coins");

		SO_2_Name.text = DAO.Language.GetString ("cyratia-megadeal-name");
        SO_2_Ribon.text = DAO.Language.GetString("one-time-offer");
        SO_2_Desc.text = DAO.Language.GetString ("cyratia-megadeal-desc");
		SO_2_OldValue.text = DAO.Settings.SpecialOffers ["cyratia-mega-deal"]["old-value"].Value;
		SO_2_NewValue.text = IAP.Pack_fcbmega_Value.ToString();
		SO_2_Price.text = IAP.Instance.Product_CYRATIA_MEGA_PACK.GetPriceLabel();
		SO_2_ConsTXT.text = DAO.Language.GetString ("only-coins");
	}
}
