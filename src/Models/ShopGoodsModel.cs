/*
 * One good granted by a shop entry, with its object id, name, description and quantity.
 * ShopContainer's lookups compare only the first good's object_id of each entry against a
 * character or decoration id.
 */
namespace Models
{
    public class ShopGoodsModel : WebModelBase
    {
        public ShopGoodsModel()
        {

        }

        /// <summary>
        /// 商品ID
        /// </summary>
        public string object_id
        {
            get;
            set;
        }

        /// <summary>
        /// 商品名
        /// </summary>
        public string name
        {
            get;
            set;
        }

        /// <summary>
        /// 商品説明
        /// </summary>
        public string description
        {
            get;
            set;
        }

        /// <summary>
        /// 商品数量
        /// </summary>
        public int num
        {
            get;
            set;
        }
    }
}
