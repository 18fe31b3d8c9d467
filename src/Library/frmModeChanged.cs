using System.Windows.Forms;

namespace CyveVo.Library
{
    /// <summary>
    /// this delegate used to send State of Mode back to class that uses the splash mode to ask for mode
    /// </summary>
    /// <param name="isRadioMode"></param>
    public delegate void ModeChanged(bool isRadioMode);
}
