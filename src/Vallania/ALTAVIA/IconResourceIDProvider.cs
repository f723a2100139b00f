/*
 * Keeps an owner view model's IconResourceID in step with a dependency view model. The constructor
 * subscribes to the dependency's Selected event if it is a feature view model, and otherwise to
 * PropertyChanged. Either handler calls UpdateOwnerIcon, which stores the result of ToString.
 * ToString derives a resource ID key from the owner and dependency keys, then resolves that key
 * through the context's string resources, caching each result by key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Vallania.PrintSchema.ViewModels;

namespace Vallania.ALTAVIA {

	public class IconResourceIDProvider : ObservableDisposableObject {

		private IContext m_context;

		private IViewModel m_dependency;

		private Func<IViewModel, string> m_getOwnerKey;

		private Func<IViewModel, string> m_getDepKeyFunc;

		private IViewModel m_owner;

		/// <summary>
		/// The outer key is the owner key and the inner key is the dependency key; the value is the
		/// resource ID key that is looked up in the string resources.
		/// </summary>
		private IDictionary<string, IDictionary<string, string>> m_mappings;

		/// <summary>
		/// Maps each resource ID key to its resolved string; entries are kept until the object is
		/// dropped and are not cleared by disposal.
		/// </summary>
		private IDictionary<string, string> m_resIdCache = new Dictionary<string, string>();

		public IconResourceIDProvider(IContext context, IViewModel owner, IViewModel dependency, Func<IViewModel, string> getOwnerKey = null, Func<IViewModel, string> getDepKey = null, IDictionary<string, IDictionary<string, string>> mappings = null) {
			if ((m_context = context) == null) {
				throw new ArgumentNullException("A valid context object must be provided");
			}
			if ((m_owner = owner) == null) {
				throw new ArgumentNullException("A valid view model object must be provided");
			}
			if ((m_dependency = dependency) == null) {
				throw new ArgumentNullException("A valid dependent view model object must be provided");
			}
			m_mappings = mappings;
			m_getDepKeyFunc = getDepKey;
			m_getOwnerKey = getOwnerKey;

			// Only one of the two events is subscribed, and DisposeResources repeats this same
			// type test so that it detaches the matching handler.
			var fm = m_dependency as IFeatureViewModel;
			if (fm != null) {
				fm.Selected += Fm_Selected;
			}
			else {
				m_dependency.PropertyChanged += M_dependency_PropertyChanged;
			}
		}

		private void Fm_Selected(object sender, EventArgs e) {
			UpdateOwnerIcon();
		}

		private void M_dependency_PropertyChanged(object sender, PropertyChangedEventArgs e) {
			UpdateOwnerIcon();
		}

		public override string ToString() {
			var ownerKey = GetMappingKey(m_getOwnerKey, m_owner);
			string resMappingKey = null;
			string resIdKey = null;
			if (m_mappings != null) {
				IDictionary<string, string> omapping = null;
				if (!m_mappings.ContainsKey(ownerKey)) {
					throw new ArgumentOutOfRangeException("Mapping dictionary does not contain key for owner: " + m_owner.Name);
				}
				if ((omapping = m_mappings[ownerKey]) == null) {
					throw new NullReferenceException("Value mapped to owner is null!");
				}
				// The inner lookup uses the indexer, so a dependency key that is absent from the
				// owner's mapping throws KeyNotFoundException.
				resIdKey = omapping[GetMappingKey(m_getDepKeyFunc, m_dependency)];
			}
			else {
				// For example, owner key "Size" and dependency key "Opt:A" give
				// "IDS_IMAGE_RESOURCES_Size_Opt_A".
				resIdKey = "IDS_IMAGE_RESOURCES_" + (ownerKey + "_" + GetMappingKey(m_getDepKeyFunc, m_dependency)).Replace(":", "_");
			}
			if (m_resIdCache.ContainsKey(resIdKey)) {
				resMappingKey = m_resIdCache[resIdKey];
			}
			else {
				// The out value is cached as is, whatever the call returns, so later calls with
				// the same key skip the string resources.
				m_context.StringResources.GetStringResource(resIdKey, out resMappingKey);
				m_resIdCache[resIdKey] = resMappingKey;
			}
			return resMappingKey;
		}

		/// <summary>
		/// Gets the key of the FeatureViewModel instance's selected option.  Returns null if no option is selected.
		/// </summary>
		/// <param name="model">The model.</param>
		/// <returns></returns>
		public static string GetFeatureSelectedOptionKey(IViewModel model) {
			var fm = model as IFeatureViewModel;
			if (fm != null) {
				if (fm.SelectedOption != null) {
					return fm.SelectedOption.Name;
				}
				return null;
			}
			return null;
		}

		/// <summary>
		/// Gets the key of the OptionViewModel instance (which is the same as the instance's name)
		/// </summary>
		/// <param name="model">The model.</param>
		/// <returns></returns>
		public static string GetOptionKey(IViewModel model) {
			var ovm = model as IOptionViewModel;
			if (ovm != null) {
				return ovm.Name;
			}
			return null;
		}

		protected override void DisposeResources(bool disposing) {
			if (m_dependency != null) {
				var fm = m_dependency as IFeatureViewModel;
				if (fm != null) {
					fm.Selected -= Fm_Selected;
				}
				else {
					m_dependency.PropertyChanged -= M_dependency_PropertyChanged;
				}
				fm = null;
			}
			m_context = null;
			m_dependency = null;
			m_getDepKeyFunc = null;
			m_getOwnerKey = null;
			m_mappings = null;
			m_owner = null;
		}

		/// <summary>
		/// A supplied key function replaces the model's Name entirely, even when the function
		/// returns null.
		/// </summary>
		protected virtual string GetMappingKey(Func<IViewModel, string> f, IViewModel m) {
			var key = m.Name;
			if (f != null) {
				key = f(m);
			}
			return key;
		}

		protected virtual void UpdateOwnerIcon() {
			m_owner.IconResourceID = ToString();
		}

	}

}
