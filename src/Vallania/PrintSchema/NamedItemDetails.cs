/*
 * Splits a name of the form prefix:Parent.Base into its prefix, parent and base parts.
 */
namespace Vallania.PrintSchema
{
    public class NamedItemDetails
    {
        public string BaseName { get; private set; }

        public string FullName { get; private set; }

        public bool IsConsideredChild
        {
            get { return !string.IsNullOrEmpty(ParentName); }
        }

        public string ParentName { get; private set; }

        public string Prefix { get; private set; }

        /// <summary>
        /// A null name leaves all four properties null. Any other name first sets them to empty
        /// strings and is then parsed.
        /// </summary>
        public NamedItemDetails(string name)
        {
            BaseName = FullName = name;
            if (null != FullName)
            {
                BaseName = "";
                FullName = "";
                ParentName = "";
                Prefix = "";

                Parse(name);
            }
        }

        /// <summary>
        /// Example: lorriria:DocumentNUp.PresentationDirection gives Prefix lorriria:, ParentName
        /// DocumentNUp once the prefix is replaced away, and BaseName PresentationDirection.
        /// psk:PageMediaSize has no dot, so BaseName is PageMediaSize and ParentName stays empty. A
        /// colon or dot in the last position is not treated as a separator.
        /// </summary>
        protected void Parse(string name)
        {
            FullName = BaseName = name;
            if (!string.IsNullOrEmpty(FullName))
            {
                int indexOfPrefix = name.IndexOf(':');
                int indexOfParent = name.LastIndexOf('.');
                if (indexOfPrefix >= 0 && indexOfPrefix + 1 < name.Length)
                {
                    Prefix = name.Substring(0, indexOfPrefix + 1);
                }
                else
                {
                    Prefix = "";
                }

                if (indexOfParent >= 0 && indexOfParent + 1 < name.Length)
                {
                    BaseName = name.Substring(indexOfParent + 1);
                    ParentName = name.Substring(0, indexOfParent);

                    if (!string.IsNullOrEmpty(Prefix))
                    {
                        ParentName = ParentName.Replace(Prefix, "");
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(Prefix))
                    {
                        BaseName = BaseName.Replace(Prefix, "");
                    }
                }
            }
        }
    }
}
