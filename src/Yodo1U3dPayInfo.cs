/*
 * Carries a product id and converts it to and from a JSON object that holds it under the single
 * key "product_id".
 */
using System.Collections.Generic;
using Yodo1JSON;

public class Yodo1U3dPayInfo
{
	private string productId;

	public Yodo1U3dPayInfo ()
	{
	}


	public string ProductId {
		get {
			return productId;
		}
		set {
			productId = value;
		}
	}

	public string toJson(){

		Dictionary<string,string> paras = new Dictionary<string, string> ();

		paras.Add ("product_id", productId);

		return JSONObject.Serialize(paras);
	}


	public static Yodo1U3dPayInfo toEntityForJson(string json){


		Yodo1U3dPayInfo info = new Yodo1U3dPayInfo ();

		// Only the exact empty string returns a blank info; any other text goes on to Deserialize.
		if (string.Empty == json) {
			return info;
		}

		Dictionary<string,object> dict = (Dictionary<string, object>)JSONObject.Deserialize (json);
		// The dictionary indexer throws KeyNotFoundException when "product_id" is absent.
		info.productId = dict ["product_id"].ToString ();

		return info;
	}

}
