/*
 * Presents the job passcode feature as a choice between plain printing and secure output. The
 * parent's psk:Off and psk:On options are wrapped in proxies, Off first, and their display names
 * are read from string resources. A proxy with any other name shows an empty string.
 */
using Vallania.PrintSchema.ViewModels;

namespace Vallania.ALTAVIA.PrintSchema.ViewModels
{
	public class JobPasscodeOptionViewModel : OptionProxyViewModel
	{
		public override string DisplayName
		{
			get
			{
				// Stays empty when the name matches neither psk:On nor psk:Off.
				string name = "";
				if (this.Name.Equals("psk:On"))
				{
					name = this.Parent.Context.StringResources.GetStringResourceAsync("IDS_OutputMethod_Secure").Result;
				}
				else if (this.Name.Equals("psk:Off"))
				{
					name = this.Parent.Context.StringResources.GetStringResourceAsync("IDS_OutputMethod_Print").Result;
				}
				return name;
			}
		}

		public JobPasscodeOptionViewModel(IFeatureViewModel parent, IOptionViewModel target) : base(parent, target)
		{
		}
	}

	public class JobPasscodeViewModelALTAVIA : FeatureViewModelBase
	{
		/// <summary>
		/// Populates the options.
		/// </summary>
		protected override void PopulateOptions()
		{
			// Build "print option": In other words the Off option
			this.Options = this.BuildOptionList();

			// Off is added before On, so the print choice is always the first entry.
			IOptionViewModel offViewModel = new JobPasscodeOptionViewModel(this, this.Parent.Options["psk:Off"]);
			this.Options.Add(offViewModel);

			IOptionViewModel onViewModel = new JobPasscodeOptionViewModel(this, this.Parent.Options["psk:On"]);
			this.Options.Add(onViewModel);
		}
	}
}
