/*
 * A string-indexed list whose lookup by name allows for prefix differences: items match on base
 * name and then on prefix or parent.
 */
using System.Collections.Generic;
using System.Linq;
using Vallania.Extensions;

namespace Vallania.PrintSchema
{
    public class NamedItemList<T>
        : StringIndexedList<T>
        where T : INamedItem
    {
        public override T this[string name]
        {
            // The query is parsed into prefix, base and parent, and a query with a parent searches
            // under the lorriria prefix. An item matches when its base name is equal and it is
            // either a dotted lorriria name, an undotted name with the query prefix, or exactly
            // the query. A query with no prefix matches every undotted item with that base. With
            // several matches, the first undotted one wins; if none is undotted the result is
            // default(T).
            get
            {
                var fullName = name.NamedDetails();
                var fullNameBase = fullName.BaseName;
                var queryPrefix = fullName.Prefix;
                var lorririaPrefix = Constants.CommonNamespacePrefix[Constants.LORRIRIA];
                var allItems = new List<T>();

                if (fullName.IsConsideredChild)
                {
                    queryPrefix = lorririaPrefix;
                }

                allItems = (from v in this
                            where ((v.BaseName == fullNameBase) &&
                              ((v.Name.Contains(".") && v.Name.StartsWith(lorririaPrefix)) ||
                              (!v.Name.Contains(".") && v.Name.StartsWith(queryPrefix)) ||
                              (v.Name == name)))
                            select v).ToList();

                if (null != allItems && allItems.Count > 0)
                {
                    //default to the first item that has no parent, if more than 1 are found
                    return allItems.Count > 1 ? (from v in allItems where !v.Name.Contains(".") select v).FirstOrDefault() : allItems[0];
                }

                return default(T);
            }
        }

        public NamedItemList()
            : base()
        {
        }

        public NamedItemList(IEnumerable<T> collection)
            : base(collection)
        {
        }
    }
}
