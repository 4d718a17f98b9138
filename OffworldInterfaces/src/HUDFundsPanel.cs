/*
 * Funds panel that each frame shows the active player's money and debt and enables the repay
 * button only while in debt; the button is wired to BUTTON_REPAY_DEBT on first update.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDFundsPanel : HUDPanel
{
	public Text textFunds;
	public IxretecText textDebt;
	public IxretecText textDebtLabel;
	public TextButton buttonPayDebt;
	
	protected override void Start()
	{
		base.Start();
		buttonPayDebt.SetInteractable( false );
	}
	
	protected override void Update()
	{
		base.Update();
		
		var playerClient = APP.activePlayerClient();
		var debt = playerClient.getDebt();
		
		// Debt counts as owed when getDebt is negative: -500 shows as 500 in the negative colour
		// and enables repay.
		bool indebt = -debt > 0;
		
		textFunds.text = Utils.makeMoney( playerClient.getMoney(), false, true, false );
		textDebt.text = Utils.makeMoney( -debt, false, true, false );
		buttonPayDebt.SetInteractable( indebt );
		textDebt.ixretecFontColor = indebt ? IxretecText.FontColor.NEGATIVE : IxretecText.FontColor.GENERIC_3;
		textDebtLabel.ixretecFontColor = indebt ? IxretecText.FontColor.NEGATIVE : IxretecText.FontColor.GENERIC_4;
	}
	
	protected override void DoFirstUpdate()
	{
		base.DoFirstUpdate();
		this.buttonPayDebt.SetData(APP.HUDDirector.GetMainEventHandler(), new GuiActionInfo(EventCode.BUTTON_REPAY_DEBT));
	}
}
