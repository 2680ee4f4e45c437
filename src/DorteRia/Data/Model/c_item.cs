/*
 * Holds one item's data built from strings: the name, price and price type stay as text, while
 * unlock level, index and remaining count are parsed to integers.
 */
using System;
using Random = UnityEngine.Random;

using JsonFx.Json;

namespace DorteRia.Data.Model {
    public class c_item {
        public string item_name;
        public string price;
        public string price_type;
        public int unlock_level;
        public int index;
        public int leftCount;
		
        /// <summary>
        /// Each of the three numeric arguments must be valid integer text, because int.Parse throws
        /// on bad input instead of defaulting to zero.
        /// </summary>
        public c_item(string _item_name, string _price, string _price_type, string _unlock_level, string _index, string _leftCount) {
            this.item_name = _item_name;
            this.price = _price;
            this.price_type = _price_type;
            this.unlock_level = int.Parse(_unlock_level);
            this.index = int.Parse(_index);
            this.leftCount = int.Parse(_leftCount);
        }
    }
}
