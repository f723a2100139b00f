using System.Collections.Generic;
using System.Xml.Linq;

namespace Vallania.PrintSchema
{
    /// <summary>
    /// Matches a capabilities psf:Option with a print ticket psf:Option by their
    /// translated qualified names, so that the two may use other prefixes for one namespace.
    /// </summary>
    public class CapsTicketOptionComparer : PrintSchemaXElementExtension.XElementComparer
    {
        private static CapsTicketOptionComparer INSTANCE;

        public static IComparer<XElement> GetInstance()
        {
            return INSTANCE ?? (INSTANCE = new CapsTicketOptionComparer());
        }

        public override int Compare(XElement left, XElement right)
        {
            if (left != null && right != null && left.GetQName() != null && right.GetQName() != null)
            {
                return string.CompareOrdinal(left.GetTranslatedQName(), right.GetTranslatedQName());
            }

            return base.Compare(left, right);
        }
    }
}
