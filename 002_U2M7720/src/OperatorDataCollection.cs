/*
 * Two bindable string lists that copy the display names, in order, from the app-wide operator and
 * country collections when each list is constructed.
 */
using System.Collections.ObjectModel;

namespace U2M7720
{
	public class OperatorDataCollection : ObservableCollection<string>
	{
		public OperatorDataCollection()
		{
			foreach (COperatorItem item in App.g_OperatorItemCollection)
			{
				this.Add(item.DisplayName);
			}
		}
	}

	public class CountryDataCollection : ObservableCollection<string>
	{
		public CountryDataCollection()
		{
			foreach (CCountryItem item in App.g_CountryItemCollection)
			{
				this.Add(item.DisplayName);
			}
		}
	}
}
