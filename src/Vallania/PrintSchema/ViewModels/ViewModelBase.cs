using Vallania.Conflicts;
using Vallania.PrintSchema.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Vallania.PrintSchema.ViewModels
{
	/// <summary>
	/// Base view model class which applies concrete conflict MVVM.
	/// </summary>
	/// <typeparam name="V">The view model interface</typeparam>
	/// <typeparam name="M">The model interface associated with this view model</typeparam>
    public class ViewModelBase<V, M> : Conflictable, IViewModel<V, M>
			where V : class, IViewModel
			where M : class, ICapsTicketModel
	{
		#region Fields

		IContext m_context;
		object m_displayNameObj;
		object m_helpTextObj;
		string m_iconId;
		object m_iconIdObject;
        bool m_isInitialized;
		bool m_isModified;
        M m_model;
        string m_name;
		V m_parent;

		#endregion Fields

		#region Events

        /// <summary>
        /// Event that fires when this view model is committing.  Give listeners a chance to prevent
		/// the commit operation from executing.
        /// </summary>
        public event CancelEventHandler Committing;

        /// <summary>
        /// Event that fires when the conflict's state transitions from disabled to enabled
        /// (e.g., the View Model is currently valid)
        /// </summary>
        public event EventHandler Enabled;

        /// <summary>
        /// Event which fires when an undo operation occurs.
        /// </summary>
        public event EventHandler ModificationUndone;

        /// <summary>
        /// Event which fires when this instance is modified.
        /// </summary>
        public event EventHandler Modified;

		#endregion Events

		#region Methods

        /// <summary>
        /// Compares against another view model.
        /// </summary>
        /// <param name="other">A view model with which to compare against.</param>
        /// <returns>True if the specified view model instance is the same instance as this instance; otherwise, False.</returns>
        public virtual bool Equals(IViewModel other)
        {
            return ( other == this );
        }

		/// <summary>
		/// Commits the modifications applied to this instance.
		/// </summary>
		/// <returns>True if the commit succeeds; otherwise, False</returns>
		public virtual bool Commit( bool committing )
		{
			bool success = !OnCommitting();

			if ( success )
			{
				IsModified = false;
			}


            return success;
		}

        /// <summary>
        /// Initializes this instance with the specified model instance.
        /// </summary>
        /// <param name="model">The model instance.</param>
        public void Initialize(M model)
        {
            Initialize(model, default(V), null, null, null, null, null);
        }

        /// <summary>
        /// Initializes this instance with the specified model and parent instances.
        /// </summary>
        /// <param name="model">The model instance.</param>
		/// <param name="parent">The parent view model.</param>
        public void Initialize(M model, V parent)
        {
            Initialize(model, parent, null, null, null, null, null);
        }

		/// <summary>
		/// Initializes this instance with the specified model and name instances.
		/// </summary>
		/// <param name="model">The model instance.</param>
		/// <param name="name">Allows the caller to override the model name.</param>
		public void Initialize( M model, String name )
		{
			Initialize( model, default( V ), name, null, null, null, null );
		}

		/// <summary>
		/// Initializes this instance with the specified model and context instances.
		/// </summary>
		/// <param name="model">The model instance.</param>
		/// <param name="parent">The parent view model.</param>
		/// <param name="context">The context in which to create the view model.</param>
		public void Initialize( M model, V parent, IContext context )
		{
            Initialize(model, parent, null, null, context, null, null);
		}

		/// <summary>
		/// Initializes this instance with the specified model and parent instances.
		/// </summary>
		/// <param name="model">The model instance.</param>
		/// <param name="parent">The parent view model.</param>
		/// <param name="name">Allows the caller to override the model name.</param>
		/// <param name="displayNameObj">The ID to use instead of the model ID when looking up the display name string.</param>
		public void Initialize( M model, V parent, String name, object displayNameObj )
		{
            Initialize(model, parent, name, displayNameObj, null, null, null);
		}

		/// <summary>
		/// Initializes this instance with the specified model, parent and context instances.
		/// </summary>
		/// <param name="model">The model instance.</param>
		/// <param name="parent">The parent view model.</param>
		/// <param name="name">Allows the caller to override the model name.</param>
		/// <param name="displayNameObj">The ID to use instead of the model ID when looking up the display name string.</param>
		/// <param name="context">The context in which to create the view model.</param>
		public void Initialize( M model, V parent, String name, object displayNameObj, IContext context )
		{
            Initialize(model, parent, name, displayNameObj, context, null, null);
		}

		/// <summary>
		/// Initializes this instance with the specified model and parent instances.
		/// </summary>
		/// <param name="model">The model instance.</param>
        /// <param name="parent">The parent view model.</param>
		/// <param name="name">Allows the caller to override the model name.</param>
        /// <param name="displayNameObj">The ID to use instead of the model ID when looking up the display name string.</param>
		/// <param name="context">The context in which to create the view model.</param>
		/// <param name="helpTextObj">The ID to use instead of the model ID when looking up the help text string.</param>
		/// <param name="iconId">Allows the caller to override the model icon ID.</param>
        public virtual void Initialize(M model, V parent, String name, Object displayNameObj, IContext context, object helpTextObj, string iconId = null)
        {
            m_displayNameObj = displayNameObj;
			m_helpTextObj = helpTextObj;
			m_iconId = iconId;
			m_model = model;
            m_name = name;
            m_parent = parent;
			m_context = context;

			InitializeSettings();
            InitializeConflicts();

            m_isInitialized = true;
        }

		public override string ToString()
		{
			return DisplayName;
		}
		
		/// <summary>
		/// Gets the help string of all of the current conflict's
		/// features and options.
		/// </summary>
		/// <returns>Gets the aggregated help text of all conflicting features and options of the current conflict</returns>
		protected virtual string GetConflictHelpString()
		{
			string result = Help.Help.GetHelpString("Conflicts");

			IList<IConflict> conflicts = CurrentConflicts;
			if (conflicts.Count > 0)
			{
				result += " - ";
				string conflictFeaturesAndOptions = string.Join(",",
					from t in conflicts
					let tTarget = t.Target.ToString()
					let tAsIOptionVM = t.Target as IOptionViewModel
					let tName = ( tAsIOptionVM != null && tAsIOptionVM.Parent != null ) ? tAsIOptionVM.Parent + "::" + tTarget : tTarget
					select tName.Replace( "_", "" ) );

				result += conflictFeaturesAndOptions;
			}
			else
			{
				result += "!";
			}

			return result;

		}

        /// <summary>
        /// Initializes conflict-specific details about this conflict.
        /// </summary>
        protected virtual void InitializeConflicts()
        {
            if ( m_model != null )
            {
                if ( m_model.ConstraintType == PrintSchemaConstrainedSetting.Admin ||
                    m_model.ConstraintType == PrintSchemaConstrainedSetting.DeviceSettings ||
                    m_model.ConstraintType == PrintSchemaConstrainedSetting.User )
                {
                    AddTwoWayConflict( new Conflict( this, m_model.ConstraintType ) );
                }
            }
        }

        /// <summary>
        /// Initializes settings of which the view (or its sub-viewmodels) are interested.
        /// </summary>
        protected virtual void InitializeSettings()
        {
        }

		protected virtual bool OnCommitting()
		{
			CancelEventHandler eventHandler = Committing;
			CancelEventArgs args = new CancelEventArgs();

			if ( eventHandler != null )
			{
				eventHandler( this, args );
			}

			return args.Cancel;
		}

		/// <summary>
		/// Raises <see cref="Conflictable.ConflictCountChanged"/> event and <see cref="INotifyPropertyChanged.PropertyChanged"/> event
		/// with HelpText property, to update the help text.
		/// </summary>
		protected override void OnConflictCountChanged()
		{
			OnPropertyChanged("HelpText");

			base.OnConflictCountChanged();
		}

        /// <summary>
        /// Raises <see cref="Conflictable.ConflictedStateChanged"/> event and <see cref="INotifyPropertyChanged.PropertyChanged"/> event
        /// with IsValid property, to update the help text.
        /// </summary>
        protected override void OnConflictedStateChanged()
        {
            OnPropertyChanged( "IsValid" );
            OnPropertyChanged( "HelpText" );

            if ( IsValid )
            {
                OnEnabled();
            }

            base.OnConflictedStateChanged();
        }

        /// <summary>
        /// Raises the enabled event to all attached listeners.
        /// </summary>
        protected virtual void OnEnabled()
        {
            EventHandler eventHandler = Enabled;

            if ( eventHandler != null )
            {
                eventHandler( this, new EventArgs() );
            }
        }

        /// <summary>
        /// Raises the undone event to all attached listeners.
        /// </summary>
        protected virtual void OnModificationUndone()
        {
            EventHandler eventHandler = ModificationUndone;

            if ( eventHandler != null )
            {
                eventHandler( this, new EventArgs() );
            }
        }

        /// <summary>
        /// Raises the modified event to all attached listeners.
        /// </summary>
        protected virtual void OnModified()
        {
            EventHandler eventHandler = Modified;

            if ( eventHandler != null )
            {
                eventHandler( this, new EventArgs() );
            }
        }

        /// <summary>
        /// Sets the parent view model of this instance.
        /// </summary>
        /// <param name="parent">The parent view model instance.</param>
        protected void SetParent(V parent)
        {
            m_parent = parent;
        }

		#endregion Methods

		#region Properties

        /// <summary>
        /// Gets the base name of the model (i.e., no parents).
        /// This is the name part after the last '.' or the first ':'.
        /// </summary>
		public virtual string BaseName
		{
			get
			{
				string result = Name;
				int dotIndex = result.LastIndexOf( '.' );
				int colonIndex = result.IndexOf( ':' );

				if ( dotIndex >= 0 )
				{
					result = result.Substring( dotIndex + 1 );
				}
				else if ( colonIndex >= 0 )
				{
					result = result.Substring( colonIndex + 1 );
				}

				return result;
			}
		}

		/// <summary>
		/// Gets the context in which this view model lives.
		/// </summary>
		public IContext Context
		{
			get
			{
				return m_context;
			}
		}

        /// <summary>
        /// Gets the display name of this view model.
        /// </summary>
		public virtual string DisplayName
		{
			get 
			{
				return DisplayNameObject != null && DisplayNameObject.ToString() != null ?
					DisplayNameObject.ToString() :
					Model.DisplayName;
			}
		}

		public virtual object DisplayNameObject
		{
			get { return m_displayNameObj; }
			set { m_displayNameObj = value; }
		}

        /// <summary>
        /// Gets the help string that describes what this view model represents.
        /// </summary>
		public virtual string HelpText
		{
			get
			{
				string help = null;
				if ( HelpTextObject != null && IsValid )
				{
					if ( ( help = HelpTextObject.ToString() ) != null )
					{
						return help;
					}
				}

				if ( IsValid )
				{
					help = Help.Help.GetHelpString( this.Name );
				}
				else
				{
					help = GetConflictHelpString();
				}

				return help;
			}
		}

		public virtual object HelpTextObject
		{
			get { return m_helpTextObj; }
			set { m_helpTextObj = value; }
		}

        /// <summary>
        /// Gets the name of the GUI icon to use when displaying this model.
        /// </summary>
		public virtual string IconResourceID
		{
			get
			{
				return IconResourceIDObject != null ? IconResourceIDObject.ToString() : m_iconId;
			}
			set
			{
				if ( m_iconId != value )
				{
					m_iconId = value;
					OnPropertyChanged( "IconResourceID" );
				}
			}
		}

		public virtual object IconResourceIDObject
		{
			get
			{
				return m_iconIdObject;
			}
			set
			{
				if ( value != m_iconIdObject )
				{
					m_iconIdObject = value;
					OnPropertyChanged( "IconResourceIDObject" );
					OnPropertyChanged( "IconResourceID" );
				}
			}
		}
        
        /// <summary>
        /// Gets a value indicating whether this instance has been modified.
        /// </summary>
        public virtual bool IsModified
		{
			get
			{
				return m_isModified;
			}
			protected set
			{
				if ( value != m_isModified )
				{
					if ( m_isModified = value )
					{
						OnModified();
					}
					else
					{
						OnModificationUndone();
					}

					OnPropertyChanged( "IsModified" );
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is valid.
		/// </summary>
        public virtual bool IsValid
        {
            get
			{
				return CurrentConflicts.Count == 0;
			}
			set
			{
				// deliberately do nothing
			}
        }

        /// <summary>
        /// Gets the model instance associated with this view model.
        /// </summary>
		public virtual M Model
		{
			get
			{
				return m_model;
			}
			protected set
			{
				m_model = value;
			}
		}

        /// <summary>
        /// Gets the name of this view model.
        /// </summary>
		public virtual string Name
		{
			get { return m_name ?? Model.Name; }
		}

        /// <summary>
        /// Gets the parent view model, to which this view model belongs.
        /// </summary>
		public virtual V Parent
		{
			get
			{
				return m_parent;
			}
            protected set
            {
                m_parent = value;
            }
		}

        /// <summary>
        /// Gets a value indicating whether this view model has been initialized.
        /// </summary>
        protected bool IsInitialized
        {
            get
            {
                return m_isInitialized;
            }
            set
            {
                m_isInitialized = value;
            }
        }

		protected override void DisposeResources( bool disposing )
		{
			m_context = null;
			m_displayNameObj = null;
			m_helpTextObj = null;
			m_iconId = null;
			m_iconIdObject = null;
            m_isInitialized = false;
			m_isModified = false;
            m_model = default( M );
            m_name = null;
            m_parent = default( V );

			base.DisposeResources( disposing );
		}
		#endregion Properties
	}
}
