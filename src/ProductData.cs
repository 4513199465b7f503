/*
 * Holds a fixed table of products: four coin packs with coin and bonus amounts, and five
 * characters with empty contents. Every lookup goes through FindProduct. Its helpers return a
 * field of the found product, or an empty value when the id is unknown, so callers get no null
 * except from FindProduct and FindProductCharacter.
 */
using System.Collections.Generic;

// The products sold through the payment service: coin packs and characters ("character" + id).
// Each has its name key, the picture the shop shows, its price and what it gives.
public class ProductData
{
    public class Product
    {
        public string productId;
        public string nameKey;
        public string pictureRef;
        public double price;
        public string currencyCode;
        public string formattedPrice;
        public Dictionary<string, int> contents;

        /// <summary>
        /// The currency is always USD, and the shown price is built here with two decimals, so 4.99
        /// gives "$4.99" on any device culture.
        /// </summary>
        public Product(string productId, string nameKey, string pictureRef, double price, Dictionary<string, int> contents)
        {
            this.productId = productId;
            this.nameKey = nameKey;
            this.pictureRef = pictureRef;
            this.price = price;
            this.currencyCode = "USD";
            this.formattedPrice = "$" + price.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
            this.contents = contents;
        }
    }

    /// <summary>
    /// FindProduct returns the first match, so a later entry repeating a productId would never be
    /// found.
    /// </summary>
    static readonly Product[] kProducts =
    {
        new Product("coins_pack_1", "TXT_PRODUCT_COINS_PACK_1", "UI/Shop/coins_pack_1", 0.99, new Dictionary<string, int> { { "Coins", 2000 }, { "BonusAmount", 0 } }),
        new Product("coins_pack_2", "TXT_PRODUCT_COINS_PACK_2", "UI/Shop/coins_pack_2", 4.99, new Dictionary<string, int> { { "Coins", 11000 }, { "BonusAmount", 1000 } }),
        new Product("coins_pack_3", "TXT_PRODUCT_COINS_PACK_3", "UI/Shop/coins_pack_3", 9.99, new Dictionary<string, int> { { "Coins", 24000 }, { "BonusAmount", 4000 } }),
        new Product("coins_pack_4", "TXT_PRODUCT_COINS_PACK_4", "UI/Shop/coins_pack_4", 19.99, new Dictionary<string, int> { { "Coins", 52000 }, { "BonusAmount", 12000 } }),
        new Product("character150", "TXT_PRODUCT_CHARACTER_150", "UI/Shop/character150", 1.99, new Dictionary<string, int>()),
        new Product("character151", "TXT_PRODUCT_CHARACTER_151", "UI/Shop/character151", 1.99, new Dictionary<string, int>()),
        new Product("character155", "TXT_PRODUCT_CHARACTER_155", "UI/Shop/character155", 1.99, new Dictionary<string, int>()),
        new Product("character158", "TXT_PRODUCT_CHARACTER_158", "UI/Shop/character158", 1.99, new Dictionary<string, int>()),
        new Product("character159", "TXT_PRODUCT_CHARACTER_159", "UI/Shop/character159", 1.99, new Dictionary<string, int>()),
    };

    public static Product FindProduct(string productId)
    {
        // A plain == string comparison, exact and case-sensitive; a null or unknown id falls
        // through to null.
        for (int i = 0; i < kProducts.Length; i++)
        {
            if (kProducts[i].productId == productId)
            {
                return kProducts[i];
            }
        }
        return null;
    }

    // a character's product, by its id "character" + character id
    public static Product FindProductCharacter(string productName)
    {
        // The id must match a table entry exactly, so "character" plus an id not in the table
        // gives null.
        Product product = FindProduct(productName);
        // Only the prefix is checked, so "character150" passes while "coins_pack_1" gives null.
        if (product != null && product.productId.StartsWith("character"))
        {
            return product;
        }
        return null;
    }

    public static string FindProductName(string productId)
    {
        Product product = FindProduct(productId);
        // An unknown id gives an empty string rather than null.
        return product != null ? product.nameKey : string.Empty;
    }

    public static Dictionary<string, int> FindContents(string productId)
    {
        Product product = FindProduct(productId);
        // A known id returns the product's own dictionary, so a caller's changes show in every
        // later lookup. An unknown id gets a fresh empty one.
        return product != null ? product.contents : new Dictionary<string, int>();
    }

    public static string FindPictureRef(string productId)
    {
        Product product = FindProduct(productId);
        // An unknown id gives an empty path rather than null.
        return product != null ? product.pictureRef : string.Empty;
    }
}
