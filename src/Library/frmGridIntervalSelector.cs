/*
 * Callback signature for passing a changed integer interval to subscribers.
 */
using System.Windows.Forms;

namespace CyveVo.Library
{
    public delegate void IntervalChanged(int value);
}
