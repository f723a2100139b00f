/*
 * Reads and writes printer properties by running the Get-PrinterProperty and Set-PrinterProperty
 * cmdlets against the printer whose name is taken from the context's print queue data when the
 * object is built. Each method creates its own PowerShell instance and disposes it on return.
 */
namespace Vallania
{
    using System.Management.Automation;

    public class PowerShellAPIs
    {
        #region Fields

        IContext m_context;
        string m_PrinterName;

        #endregion


        #region Constructor
        public PowerShellAPIs(IContext context)
        {
            m_context = context;
            // The name is read once here, so the context must already hold print queue data when
            // this object is constructed.
            m_PrinterName = context.PrintQueueData.PrinterName;
        }
        #endregion


        #region Methods

        public string GetPropertyValueOf(string propertyName)
        {
            string propertyValue = null;

            using PowerShell ps = PowerShell.Create();

            ps.AddCommand("Get-PrinterProperty")
                .AddParameter("PrinterName", m_PrinterName);

            var result = ps.Invoke();

            // Returns the first property whose name matches exactly and case-sensitively; null
            // when none does.
            foreach (PSObject propertyInfo in result)
            {
                if (propertyInfo.Members["PropertyName"].Value.ToString() == propertyName)
                {
                    propertyValue = propertyInfo.Members["Value"].Value.ToString();
                    break;
                }
            }

            return propertyValue;
        }

        public void SetPropertyValueOf(string propertyName, string propertyValue)
        {
            using PowerShell ps = PowerShell.Create();

            ps.AddCommand("Set-PrinterProperty")
                .AddParameter("PrinterName", m_PrinterName)
                .AddParameter("PropertyName", propertyName)
                .AddParameter("Value", propertyValue);
            ps.Invoke();
            // Cmdlet errors do not make Invoke throw, so the first recorded error is rethrown
            // here.
            if (ps.HadErrors)
            {
                throw ps.Streams.Error[0].Exception;
            }
        }


        #endregion
    }
}
