// Placeholder declarations (to be replaced by the real code of this area).
#pragma warning disable CS0067, CS0108, CS0114, CS0169, CS0649
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using System.Xml;

namespace Fenvevo.Device.Applications.DeviceFaxNotifications.Resources
{
    internal class ImageResource { }
}
