using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.Diagnostics.Contracts;

using Vallania.PrintConfig.Adapters;
using Vallania.PrintConfig.Types;

namespace Vallania
{
    public enum PropertyBagType
    {
        Driver,
        Queue,
        User,
    }
}
