using System;
using System.IO.Ports;

namespace CyveVo.Library
{
    /////////////////////////////////////////////////////////////////////////
    // Delegates
    public delegate void PortStatusChangedEventHandler(object sender, EventArgs e);
}
