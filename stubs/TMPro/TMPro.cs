// Stand-in for TextMeshPro's TextMeshProUGUI.
// Not TextMeshPro: the type only, as the game only names it; nothing is drawn (see README, stubs/).
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : MaskableGraphic
    {
    }
}
