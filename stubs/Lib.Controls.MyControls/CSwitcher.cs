// Stand-in for the outside Lib.Controls.MyControls assembly (no registry serves it): an on/off
// switch; IsChecked is the switch's state and Click fires when the user flips it.
using System.Windows.Controls.Primitives;

namespace Lib.Controls
{
    public class CSwitcher : ToggleButton
    {
        public CSwitcher()
        {
            Content = "Mute";
        }
    }
}
