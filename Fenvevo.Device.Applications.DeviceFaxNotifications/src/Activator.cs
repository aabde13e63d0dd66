/*
 * Registers this module's neutral string and image resources with ICSharpCode's ResourceService
 * during Initialize; Start and Stop return at once, and the owner is only kept and handed back.
 */
using System;
using System.Resources;
using System.Collections.Generic;

using Fenvevo.Core.Extension;

using Fenvevo.Device.Applications.DeviceFaxNotifications.Resources;

using ICSharpCode.Core;

namespace Fenvevo.Device.Applications.DeviceFaxNotifications
{
	public class Activator : IActivator
	{
		public event EventHandler OwnerChanged;

		private object pOwner;

		/// <summary>
		/// Plain storage for the owner; assigning it does not raise OwnerChanged.
		/// </summary>
		public object Owner
		{
			get
			{
				return pOwner;
			}
			set
			{
				pOwner = value;
			}
		}

		public Activator()
		{
		}

        public Activator(object pOwner)
        {
            this.pOwner = pOwner;
        }

        public void Start(Dictionary<string, string[]> args)
        {
            return;
        }

        public void Initialize(Dictionary<string, string[]> args)
        {
			// Initialize must run before ResourceService can find this module's keys; the string
			// table is registered first, then the image table, each as neutral resources.
			ResourceManager _StringResource = new ResourceManager(typeof(StringResource));
			ResourceService.RegisterNeutralStrings(_StringResource);

			ResourceManager _ImageResource = new ResourceManager(typeof(ImageResource));
			ResourceService.RegisterNeutralImages(_ImageResource);
		}

        public void Stop(Dictionary<string, string[]> args)
        {
            return;
        }
	}
}
