/*
 * Holds a versioned list of cross-promotion entries.
 */
using System.Collections.Generic;

namespace MiniGame
{
    public class PData_Crosspromotion
    {
        public int CrossPromotionDataVersion;
        public List<PData_CrosspromotionItem> CrosspromotionDataList;
    }
}
