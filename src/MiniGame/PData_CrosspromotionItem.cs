/*
 * One cross-promotion entry: a title, detail text, large and small image addresses, a video
 * address and a store address.
 */
namespace MiniGame
{
    public class PData_CrosspromotionItem
    {
        public string CrossPromotion_Title;
        public string CrossPromotion_Detail;
        public string CrossPromotion_ImageURL_L;
        public string CrossPromotion_ImageURL_S;
        public string CrossPromotion_VideoURL;
        public string CrossPromotion_StoreURL;
    }
}
