/*
 * Shows a card in locked form, writing only its name into the Title text when data is bound.
 */
using UnityEngine.UI;

namespace IL
{
    public class Panel_LockedCard : SelroVan.AView
    {
        Text TitleText;

        protected override void OnInit()
        {
            TitleText = GetChildComponent<Text>("Title");
        }

        protected override void OnData(object data)
        {
            Card card = (Card)data;
            TitleText.text = card.Name;
        }
    }
}
