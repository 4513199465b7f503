/*
 * Debug helper that cycles the background music through names listed in an XML text asset. Start
 * parses the asset and gathers the text of each BGM/Name under BGMs elements. DebugNextBGMusic
 * advances a wrapping index, loads the clip from Resources under Debug/BGM, plays it looped on the
 * global object's AudioSource and relabels the switch button.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

public class SJDebug : MonoBehaviour {
	[SerializeField] public TextAsset DebugXML;

	private XmlDocument _debugDoc;
	private List<string> _BGMList = new List<string>();
	private int _curPlayingBGMIndex = 0;

	// Use this for initialization
	void Start () {
		LoadDebugXML();
		LoadBGMNames();
	}
	
	private void LoadDebugXML() {
		_debugDoc = new XmlDocument();
		// With no resolver, external DTDs or entities named in the asset are not fetched.
		_debugDoc.XmlResolver = null;
		_debugDoc.LoadXml(DebugXML.text);
	}

	private void LoadBGMNames() {
		if (_debugDoc == null) {
			return; 
		}
		_BGMList.Clear();

		XmlNode doc = _debugDoc.DocumentElement;
		foreach (XmlNode node in doc.ChildNodes) {
			if (node.Name.Equals("BGMs")) {
				foreach (XmlNode subNode in node.ChildNodes) {
					if (subNode.Name.Equals("BGM")) {
						XmlNode nameNode = subNode.SelectSingleNode("Name");
						if (nameNode != null) {
							// Only the first child's value is taken, which is the text of a plain
							// Name element.
							_BGMList.Add(nameNode.FirstChild.Value.ToString());
						}
					}
				}
			}
		}
	}

	public void DebugNextBGMusic() {
		if (_BGMList.Count < 1) {
			return;
		}

		// The index starts at 0 and is advanced before use, so the first press plays the second
		// entry; with 3 names the order is 1, 2, 0.
		_curPlayingBGMIndex = (_curPlayingBGMIndex + 1) % _BGMList.Count;
		string bgmName = _BGMList[_curPlayingBGMIndex];

		AudioClip bgmClip = Resources.Load("Debug/BGM/" + bgmName) as AudioClip;
		if (bgmClip != null) {
			GameObject globalGO = GameManager.Instance().GetGlobal();
			if (globalGO) {
				globalGO.GetComponent<AudioSource>().clip = bgmClip;
				globalGO.GetComponent<AudioSource>().loop = true;
				globalGO.GetComponent<AudioSource>().Play();
			}
		}

		// The button label changes even when the clip failed to load.
		Transform textTrans = transform.Find("BtnSwitchBGM/Text");
		if (textTrans != null) {
			UnityEngine.UI.Text textComponent = textTrans.GetComponent<UnityEngine.UI.Text>();
			if (textComponent != null) {
				textComponent.text = "BGM-" + bgmName;
			}
		}
	}
}
