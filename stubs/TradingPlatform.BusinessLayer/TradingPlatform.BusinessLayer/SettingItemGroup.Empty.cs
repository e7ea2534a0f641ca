<<<<<<< HEAD
// Stand-in for the trading platform's API: a group of settings that a settings screen shows even when it is empty.
=======
// Stand-in for the trading platform's API: a settings group made empty (its name and items set afterwards).
using System.Collections.Generic;

>>>>>>> main
namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemGroup
    {
<<<<<<< HEAD
        public bool AllowCreateEmptyGroup { get; set; }
=======
        public SettingItemGroup()
            : base(null, new List<SettingItem>())
        {
        }
>>>>>>> main
    }
}
