/*
 * Shortcuts keeps a print queue's shortcuts in one ordered list: index 0 is the modified entry,
 * index 1 the default entry and index 2 is read as the factory default, followed by stored
 * shortcuts. Initialize must run first. It fills the fixed slots, loads stored shortcuts from the
 * user, driver and queue bags, and subscribes to ticket-change events on features and parameters.
 * Those events switch the selection to the modified entry. Selection changes raise IgnoreChanges
 * so tickets applied by OnSelect are not taken as edits. Add and Remove rewrite the stored list of
 * the affected bag after changing the list.
 */
namespace Vallania
{
	using System;
    using System.IO;
	using System.Linq;
    using System.Xml.Linq;
    using System.Windows.Input;
	using Vallania.Commands;
	using Vallania.PrintConfig.Types;
	using Vallania.PrintSchema.ViewModels;

	public class Shortcuts : ObservableDisposableObject
	{
		private IContext m_context;
		private ICommand m_resetCmd;
		private ICommand m_deleteCmd;

		public ShortcutDefault DefaultShortcut
		{
			// Relies on Initialize adding the default entry second.
			get { return List[1] as ShortcutDefault; }
		}

        public IShortcut FactoryDefaultShortcut
        {
            // Read by position, so nothing may be inserted ahead of the factory default.
            get { return List[2]; }
        }

        public bool IgnoreChanges
        {
            get { return m_ignoreChanges; }
            set { m_ignoreChanges = value; }
        }
        /// <summary>
        /// Starts true and stays so until the first selection change, because Initialize sets the
        /// first selection directly.
        /// </summary>
        private bool m_ignoreChanges = true;

        public bool IsMaxxed
        {
            // The three fixed entries don't count toward the limit: with a maximum of 30 the list
            // is full at 33 entries.
            get { return List.Count >= StoredShortcutConfig.MaxShortcutCount + 3; }
        }

        public int MaxShortcutCount
        {
            get { return StoredShortcutConfig.MaxShortcutCount; }
        }

        public int MaxShortcutNameLength
        {
            get { return StoredShortcutConfig.MaxShortcutNameLength; }
        }

        public ShortcutModified ModifiedShortcut
        {
            get { return (ShortcutModified)List[0]; }
        }

        public IShortcut mSelected
        {
            get { return m_selected; }
            set
            {
                // Null and the current value are ignored. Ticket events are suppressed while the
                // old entry is unselected and the new one applies its ticket, and are then enabled
                // whatever they were before.
                if (m_selected != value && value != null)
                {
                    TicketChanged = false;
                    IgnoreChanges = true;
                    if (m_selected != null)
                    {
                        m_selected.OnUnselect();
                    }

                    m_selected = value;
                    m_selected.OnSelect();
                    IgnoreChanges = false;
                    OnPropertyChanged("Selected");
                }
            }
        }
        private IShortcut m_selected;

        public IShortcut Selected
        {
            get { return mSelected; }
            set
            {
                if (m_selected != value && value != null)
                {
                    // A read-only shortcut that is not one of the three fixed entries is reached
                    // through the factory default. The user ticket first receives the factory
                    // ticket, then this shortcut's ticket.
                    if (value != FactoryDefaultShortcut && value != DefaultShortcut && value != ModifiedShortcut)
                    {
                        if (!value.IsMutable)
                        {
                            mSelected = FactoryDefaultShortcut;
                        }
                    }

                    mSelected = value;
                }
            }
        }

		public ICommand ShortcutDeleteCommand
		{
			// Deletes whatever is selected, ignoring the command parameter; Remove throws for a
			// read-only selection.
			get { return m_deleteCmd ?? (m_deleteCmd = new RelayCommand<object>(o => Remove(Selected))); }
		}

		public ICommand ShortcutResetCommand
		{
			// Selecting the factory default first makes the second assignment a real change, so
			// OnSelect runs again and reapplies s's ticket; a parameter that is not a shortcut
			// does nothing.
			get { return m_resetCmd ?? (m_resetCmd = new RelayCommand<object>((o) => { var s = o as IShortcut; if (s != null) { Selected = FactoryDefaultShortcut; Selected = s; } })); }
		}

		public StringIndexedList<IShortcut> List
		{
			get { return m_shortcuts; }
			set { m_shortcuts = value; }
		}
		private StringIndexedList<IShortcut> m_shortcuts = new StringIndexedList<IShortcut>();

        public bool TicketChanged
        {
            get { return m_changed; }
            set
            {
                if (m_changed != value)
                {
                    // TicketChangedAndNotMaxxed derives from this flag, so it is notified too.
                    m_changed = value;
                    OnPropertyChanged("TicketChanged");
                    OnPropertyChanged("TicketChangedAndNotMaxxed");
                }
            }
        }
        private bool m_changed;

        public bool TicketChangedAndNotMaxxed
        {
            get
            {
                return (TicketChanged && !IsMaxxed);
            }
        }

        /// <summary>
        /// Saves the current user ticket as a new user shortcut with a fresh id and a key from
        /// GenerateShortcutKey, replacing a mutable shortcut of the same name; limit and name
        /// length are checked first.
        /// </summary>
        public void Add (string name, bool select = false, string resourcePath = null)
        {
            if (IsMaxxed)
            {
                throw new InvalidOperationException("Maximum number of shortcuts reached");
            }

            if (name != null && name.Length > MaxShortcutNameLength)
            {
                throw new InvalidDataException("The name of the shortcut is too long");
            }

            // Captured before the selection can move to the new shortcut below.
            bool selectModified = (Selected == ModifiedShortcut);

            IShortcut s = List[name];
            if (s != null && !s.IsMutable)
            {
                throw new InvalidOperationException("Cannot replace readonly shortcut");
            }

            XElement scTick = new XElement(m_context.PrintQueueData.UserTicket);
            // Because a ticket is passed, the new Shortcut writes it to its own stream inside the
            // constructor.
            Shortcut sc = new Shortcut(m_context, name, Guid.NewGuid(), PropertyBagType.User, scTick, GenerateShortcutKey(), false, resourcePath);

            List.Add(sc);

            // if ok, remove the current shortcut
            if (s != null)
            {
                List.Remove(s);
            }

            // Rewrites the user bag's list so the stored metadata matches the list after the swap.
            Store(PropertyBagType.User);

            // The new shortcut is also selected when it replaces the selected one.
            if (select || s == Selected)
            {
                Selected = sc;
            }

            if (selectModified && select)
            {
                // Selecting the new shortcut made the modified entry capture the ticket in
                // OnUnselect; Reset drops that copy again.
                ModifiedShortcut.Reset();
            }

            CheckAndNotifyIfMaxxedChanged();
        }

		/// <summary>
		/// The modified and default entries must occupy indexes 0 and 1 before loading, since
		/// loaded shortcuts are appended after them.
		/// </summary>
		public void Initialize(IContext context)
		{
			if (context == null)
			{
				throw new ArgumentNullException("Context should not be null!");
			}

			m_context = context;

            List.Add(new ShortcutModified(context));
			List.Add(new ShortcutDefault(context));
            // Set directly rather than through Selected, so the default's ticket is not pushed
            // into the user ticket and IgnoreChanges stays true.
            m_selected = DefaultShortcut;

			// Each load that finds data replaces m_scConfig, so the limits come from the last bag
			// with data.
			Load(PropertyBagType.User);
			Load(PropertyBagType.Driver);
			Load(PropertyBagType.Queue);

            var factdef = List.Where(v => (v.Id == StoredShortcut.FactoryDefaultID)).SingleOrDefault();
            if (factdef == null)
            {
                // With no factory default loaded, one is built from the current user ticket as
                // read-only with its fixed id and key, put at index 2 and saved to the user bag.
                Shortcut sc = new Shortcut(context, "FACTORY DEFAULT", StoredShortcut.FactoryDefaultID, PropertyBagType.User, new XElement(context.PrintQueueData.UserTicket), StoredShortcut.FactoryDefaultKey, true, null, StoredShortcut.FactoryDefaultNameResourceID);
                List.Insert(2, sc);
                Store(PropertyBagType.User);
            }

			foreach (var f in m_context.PrintQueueData.Features)
			{
				// DisposeResources undoes these subscriptions with the same calls and register set
				// to false.
				RegisterFeatureChange(f, true);
			}

			foreach (var p in m_context.PrintQueueData.Parameters)
			{
				RegisterParameterChange(p, true);
			}
		}

		/// <summary>
		/// Recurses into sub-features. Unsubscribing works because delegates made from the same
		/// method and target compare equal.
		/// </summary>
		public void RegisterFeatureChange(IFeatureViewModel feat, bool register = true)
		{
			if (feat.Model != null)
			{
				if (register)
				{
					feat.Model.TicketChanged += new EventHandler(UserTicketChangedHandler);
				}
				else
				{
					feat.Model.TicketChanged -= new EventHandler(UserTicketChangedHandler);
				}
			}

			foreach (var sf in feat.SubFeatures)
			{
				RegisterFeatureChange(sf, register);
			}
		}

		public void RegisterParameterChange(IParameterViewModel param, bool register = true)
		{
			if (param.Model != null)
			{
				if (register)
				{
					param.Model.TicketChanged += new EventHandler(UserTicketChangedHandler);
				}
				else
				{
					param.Model.TicketChanged -= new EventHandler(UserTicketChangedHandler);
				}
			}
		}

        public void Remove (IShortcut sc)
        {
            Shortcut sc2 = sc as Shortcut;
            // A read-only shortcut throws here, before anything changes.
            if (!sc.IsMutable)
            {
                throw new InvalidOperationException("Shortcut is read-only; nm: " + sc.DisplayName);
            }

            // The selection always moves to the default entry, which applies the default's ticket
            // even when another shortcut was selected.
            Selected = DefaultShortcut;
            List.Remove(sc);
            Store(sc.Source);
            if (sc2 != null)
            {
                sc2.RemoveStorage();
            }

            // False makes the check look one below the full size, the count right after leaving
            // the full state.
            CheckAndNotifyIfMaxxedChanged(false);
        }

        protected StoredShortcuts StoredShortcutConfig
        {
            get { return m_scConfig; }
        }
        private StoredShortcuts m_scConfig = new StoredShortcuts();

        /// <summary>
        /// Notifies only at the boundary: after an add that reaches MaxShortcutCount + 3 entries,
        /// or a removal that leaves one fewer, e.g. 33 or 32 with a maximum of 30.
        /// </summary>
        protected virtual void CheckAndNotifyIfMaxxedChanged (bool added = true)
        {
            var ssc = StoredShortcutConfig;
            if (List != null && ssc != null)
            {
                if (added && (List.Count == (MaxShortcutCount + 3)))
                {
                    OnPropertyChanged("IsMaxxed");
                    OnPropertyChanged("TicketChangedAndNotMaxxed");
                }
                else if (!added && List.Count == (MaxShortcutCount + 3 - 1))
                {
                    OnPropertyChanged("IsMaxxed");
                    OnPropertyChanged("TicketChangedAndNotMaxxed");
                }
            }
        }

		protected override void DisposeResources(bool disposing)
		{
			if (disposing && !IsDisposed)
			{
				// unregister
				if (m_context != null && m_context.PrintQueueData != null && !m_context.PrintQueueData.IsDisposed)
				{
					if (m_context.PrintQueueData.Features != null)
					{
						foreach (var f in m_context.PrintQueueData.Features)
						{
							RegisterFeatureChange(f, false);
						}
					}

					if (m_context.PrintQueueData.Parameters != null)
					{
						foreach (var p in m_context.PrintQueueData.Parameters)
						{
							RegisterParameterChange(p, false);
						}
					}
				}

				if (m_shortcuts != null)
				{
					m_shortcuts.Clear();
				}
			}

            // always clean up
			m_context = null;
			m_selected = null;
			m_shortcuts = null;
            m_scConfig = null;
		}

        protected virtual string GenerateShortcutKey ()
        {
            // The current time in ticks as a decimal string; virtual so subclasses can use another
            // key scheme.
            return DateTime.Now.Ticks.ToString();
        }

		/// <summary>
		/// Appends shortcuts stored in the bag's "Shortcuts" stream to the list. Without a bag,
		/// only the user source falls back to a context stream. Any exception is swallowed, so
		/// shortcuts appended before it remain.
		/// </summary>
		private void Load (PropertyBagType bt)
		{
            try
            {
                IPrinterPropertyBag ppb = m_context.PrintQueueData.GetPropertyBag(bt);
                if (ppb != null)
                {
                    using (Stream stream = ppb.GetReadStream("Shortcuts"))
                    {
                        // An empty stream leaves both the list and m_scConfig unchanged.
                        if (stream.Length > 0)
                        {
                            m_scConfig = StoredShortcuts.Load(m_context, List, bt, stream);
                        }
                    }
                }
                else if (bt == PropertyBagType.User)
                {
                    ///Note: this is no longer used since we have the IPrinterPropertyBag. However, may still be used
                    ///when running within the context of the Windows shell, so keep in for now.
                    using (Stream stream = m_context.GetStream(@"c:\temp\shortcuts.xml"))
                    {
                        if (stream.Length > 0)
                        {
                            m_scConfig = StoredShortcuts.Load(m_context, List, bt, stream);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
		}

		/// <summary>
		/// Saves the list minus its first two entries, so the modified and default entries are
		/// never written while the factory default is.
		/// </summary>
		private void Store (PropertyBagType bt)
		{
			IPrinterPropertyBag ppb = m_context.PrintQueueData.GetPropertyBag(bt);
            if (ppb != null)
            {
                var shortsToStore = List.Skip(2).Where(v => (v.Source == bt));
                // When no shortcut belongs to this source, the stream is left as it was.
                if (shortsToStore.Count() > 0)
                {
                    using (Stream stream = ppb.GetWriteStream("Shortcuts"))
                    {
                        // Truncated first so a shorter list leaves no trailing bytes of the
                        // previous content.
                        stream.SetLength(0L);
                        StoredShortcuts.Store(shortsToStore, stream);
                    }
                }
            }
            else
            {
                ///Note: this is no longer used since we have the IPrinterPropertyBag. However, may still be used
                ///when running within the context of the Windows shell, so keep in for now.
                using (Stream stream = m_context.GetStream(@"c:\temp\shortcuts.xml"))
                {
                    if (stream != null)
                    {
                        stream.SetLength(0L);

                        // This path saves shortcuts of every source, not only bt.
                        StoredShortcuts.Store(List.Skip(2), stream);
                    }
                }
            }
		}

        private void UserTicketChangedHandler(object sender, EventArgs e)
        {
            // A ticket edit outside a selection change selects the modified entry. Reset drops its
            // old copy, so OnSelect applies nothing. TicketChanged is set after the selection
            // setter cleared it.
            if (!m_ignoreChanges)
            {
                ModifiedShortcut.Reset();

                Selected = ModifiedShortcut;

                TicketChanged = true;
            }
        }
	}
}
