/*
 * Shows one requirement row: its text, a fraction, an optional money cost colored by
 * affordability, and a check or x mark.
 */
using UnityEngine;
using UnityEngine.UI;

public class TooltipCostRequirement : MonoBehaviour
{
    public Image completionImage;  //this will be either a check or an x when needed
    public GameObject completionImageHolder;
    public Sprite checkSprite;
    public Sprite xSprite;
    public IxretecText requirement;
    public IxretecText fraction;
    public IxretecText moneyCost;

    public TooltipCostRequirement() {
    }

    public void setData(TooltipCostRequirementData data)
    {
        requirement.text = data.requirement;
        fraction.text = data.fraction;
        bool isMoneyCostPresent = !string.IsNullOrEmpty(data.moneyCost);
        // Hidden when moneyCost is null or empty, which is the default from the data constructor.
        moneyCost.gameObject.SetActive(isMoneyCostPresent);
        moneyCost.text = data.moneyCost;
        moneyCost.ixretecFontColor = data.canAfford ? IxretecText.FontColor.NORMAL : IxretecText.FontColor.NEGATIVE;

        // A checked requirement shows the check even if it is also blocked. When neither flag is
        // set, both the mark and its holder are hidden.
        bool isCompleteCheckShown = data.isChecked || data.isBlocked;
        completionImage.gameObject.SetActive( isCompleteCheckShown );
        completionImageHolder.SetActive( isCompleteCheckShown );
        if (isCompleteCheckShown)
        {
            if ( data.isChecked )
                completionImage.sprite = checkSprite;
            else if ( data.isBlocked )
                completionImage.sprite = xSprite;
        }
    }
}
