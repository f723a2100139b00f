/*
 * Adds "easy set" naming on top of the shortcut list. It tracks a name being edited and a rename
 * flag, and from these derives the enabled states and button text for save, rename and cancel.
 * EasySets is a cached view of List without the default shortcut; any change to the collection
 * clears the cache. The constructor's handlers link the pieces: selecting a shortcut resets the
 * name, and changing the name refreshes all UI states.
 */
using System.Linq;


namespace Vallania.ALTAVIA
{
	public class ShortcutsALTAVIA : Shortcuts
	{
		private StringIndexedList<IShortcut> m_EasySet;
		private string m_EasySetName = string.Empty;
		
		private bool m_RenameEnabled;
		
		private IContext m_context;
		private const int MAX_EASYSET_COUNT = 33; 

		public string EasySetName
		{
			get
			{
				return m_EasySetName;
			}
			set
			{
				if (m_EasySetName != value)
				{
					m_EasySetName = value;
					// Rename mode applies when an existing shortcut is selected; editing the name
					// of the modified shortcut means saving a new one.
					if (Selected != ModifiedShortcut)
					{
						m_RenameEnabled = true;
					}
					else
					{
						m_RenameEnabled = false;
					}
					UpdateUIStates();

				}
			}
		}

		public StringIndexedList<IShortcut> EasySets
		{
			get
			{
				if( m_EasySet == null)
				{
					// Building the cache has side effects: it selects ModifiedShortcut and copies
					// its display name into EasySetName.
					m_EasySet = new StringIndexedList<IShortcut>(List.Where(x => x != DefaultShortcut));
					Selected = ModifiedShortcut;
					EasySetName = ModifiedShortcut.DisplayName;
				}
				return m_EasySet;
			}
		}

		public bool CanStoreCurrentState
		{
			get
			{
				// True while the modified shortcut is selected, or once the typed name differs
				// from the selected shortcut's name.
				if (Selected == ModifiedShortcut || m_EasySetName != Selected.DisplayName)
					return  true;
				else
					return false;
			}
		}

		public bool IsSaveRenameEnabled
		{
			get
			{
				bool isEnabled = false;

				// Example: a name of "  " gives false. With the modified shortcut selected, a new
				// name "Draft", and the list not maxed, it gives true. In rename mode, IsMaxxed
				// does not block the action.
				if (!EasySetName.Trim().Equals(string.Empty))
				{
					if (Selected == ModifiedShortcut || Selected.IsMutable)
					{
						if (!EasySetName.Equals(Selected.DisplayName))
						{						
							if(m_RenameEnabled || !IsMaxxed)
							{
								isEnabled = true;
							}
						}
					}

				}

				return isEnabled;
			}
		}

		public bool IsCancelEnabled
		{
			get
			{
				bool isEnabled = false;

				if (Selected.IsMutable)
				{
					isEnabled = true;
				}

				return isEnabled;
			}
		}

		public string SaveRenameText
		{
			get
			{
				if (m_RenameEnabled)
				{
					// Both branches block on the asynchronous resource lookup through Result.
					return m_context.StringResources.GetStringResourceAsync("IDS_EASYSET_PBRENAME").Result;
				}
				else
				{
					return m_context.StringResources.GetStringResourceAsync("IDS_EASYSET_PBSAVE").Result;

				}
			}
		}

		public ShortcutsALTAVIA(IContext context)
		{
			m_context = context;
			
			List.CollectionChanged += (o, e) =>
			{
				// Clearing the cache makes the next EasySets read rebuild it, which also resets
				// Selected and EasySetName.
				m_EasySet = null;
				OnPropertyChanged("EasySets");                
			};

			PropertyChanged += (o, e) =>
			{
				if (e.PropertyName.Equals("Selected"))
				{
					// Reselecting also recomputes the rename flag and UI states, but only when the
					// display name differs from the current name.
					EasySetName = Selected.DisplayName;
				}
			};
		}

		private void UpdateUIStates()
		{
			OnPropertyChanged("CanStoreCurrentState");
			OnPropertyChanged("IsSaveRenameEnabled");
			OnPropertyChanged("SaveRenameText");
			OnPropertyChanged("IsCancelEnabled");
		}
	}
}
