/*
 * Wraps an InvalidCombo and exposes its two features and two options as qualified names, adding a
 * default prefix to any name without one. Each name is computed on first read and cached.
 */
namespace Vallania.Conflicts
{
    public class ConflictConfig
    {
        private readonly string m_defPre;
        private readonly InvalidCombo m_invalidCombo;
        private string m_f1;
        private string m_f2;
        private string m_o1;
        private string m_o2;

        public string FeatureOne
        {
            // The ?? caches the first result, so later changes to the combo's properties are not
            // seen.
            get{return m_f1 ?? (m_f1 = GetFeatureOne());}
        }

        public string FeatureTwo
        {
            get{return m_f2 ?? (m_f2 = GetFeatureTwo());}
        }

        public string OptionOne
        {
            get{return m_o1 ?? (m_o1 = GetOptionOne());}
        }

        public string OptionTwo
        {
            get{return m_o2 ?? (m_o2 = GetOptionTwo());}
        }

        public ConflictConfig(InvalidCombo invalidComb, string defPre = "lorriria:")
        {
            m_invalidCombo = invalidComb;
            m_defPre = defPre;
        }

        protected virtual string GetFeatureOne()
        {
            return PrefixName(m_invalidCombo.FeatureOne);
        }

        protected virtual string GetFeatureTwo()
        {
            return PrefixName(m_invalidCombo.FeatureTwo);
        }

        protected virtual string GetOptionOne()
        {
            return PrefixName(m_invalidCombo.OptionOne); 
        }

        protected virtual string GetOptionTwo()
        {
            return PrefixName(m_invalidCombo.OptionTwo); 
        }

        protected virtual string PrefixName(string src)
        {
            var result = src;
            // A name that already holds a colon is kept, so "ns:Duplex" stays as it is while
            // "Duplex" gains the default prefix; a null name throws from Contains.
            if (!result.Contains(":"))
                result = m_defPre + result;
            return result;
        }
    }
}
