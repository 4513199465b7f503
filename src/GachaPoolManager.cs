/*
 * Loads gacha pool definitions from an XML resource into a hashtable keyed by pool id, then hands
 * pools out by UI gacha type. Init must run before GetGachaPool, which reads pool ids 0 and 1 from
 * the table Init fills. Each GachaPool element becomes a pool holding its three flags and a list
 * of its Character children with their draw weights.
 */
using System;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GachaPoolManager : Singleton<GachaPoolManager>
{

    private GachaPoolManager()
    {
    }
    // 存储角色池的数据
    public Hashtable m_GachaPools = new Hashtable();

    // 处理配置文件
    public class GachaCharacter
    {
        public int m_index;               // 角色ID
        private string m_nameKey;            // 角色的配置文件key
        /// <summary>
        /// The setter stores only the key; the getter asks TextHelper for the display text on every
        /// read.
        /// </summary>
        public string m_name { get { return TextHelper.Text(m_nameKey); } set { m_nameKey = value; } }
        public float m_gachaWeight;       // 角色抽中概率的权重
    }
    public class GachaPool
    {
        public int m_index;
        public bool m_isCharacterRepeat;
        public bool m_isUpgrade;
        public bool m_isUnlockSkin;
        public List<GachaCharacter> m_GachaCharacters = new List<GachaCharacter>();
    }


    // 初始化角色池数据
    public void Init()
    {
        // Clearing first lets Init be called again without Add throwing on ids already present.
        m_GachaPools.Clear();

        XmlDocument xmlDoc = new XmlDocument();
        string xmlFile = "Xml/GachaPool";
        // Resources.Load returns null for a missing asset, so ToString would then throw here.
        string gachatext = Resources.Load(xmlFile).ToString();
        xmlDoc.LoadXml(gachatext);
        XmlNodeList nodes = xmlDoc.SelectNodes("Document/GachaPools/GachaPool");
        foreach (XmlNode node in nodes)
        {
            XmlElement xmlElement = node as XmlElement;
            if (xmlElement != null)
            {
                GachaPool newPool = new GachaPool();
                // int.Parse and bool.Parse throw on a missing or malformed attribute, aborting the
                // whole load.
                newPool.m_index = int.Parse(xmlElement.GetAttribute("id"));
                newPool.m_isCharacterRepeat = bool.Parse(xmlElement.GetAttribute("isCharacterRepeat"));
                newPool.m_isUpgrade = bool.Parse(xmlElement.GetAttribute("isUpgrade"));
                newPool.m_isUnlockSkin = bool.Parse(xmlElement.GetAttribute("isUnlockSkin"));
                newPool.m_GachaCharacters.Clear();

                foreach (XmlNode cNode in node.ChildNodes)
                {
                    if (cNode.Name != "Character") continue;
                    XmlElement cxmlElement = cNode as XmlElement;
                    if (cxmlElement == null) continue;

                    GachaCharacter gc = new GachaCharacter();
                    gc.m_index = int.Parse(cxmlElement.GetAttribute("Index"));
                    gc.m_name = cxmlElement.GetAttribute("Name");
                    // Invariant culture keeps a value such as 0.5 parsing the same on devices
                    // whose locale uses a comma decimal separator.
                    gc.m_gachaWeight = float.Parse(cxmlElement.GetAttribute("GachaWeight"), System.Globalization.CultureInfo.InvariantCulture);

                    newPool.m_GachaCharacters.Add(gc);
                }


                // Keys are boxed ints; a second pool with the same id makes Add throw.
                m_GachaPools.Add(newPool.m_index, newPool);
            }
        }
    }

    // 根据类型获取对应角色池
    public GachaPool GetGachaPool(UIGachaType type)
    {
        GachaPool pool = null;
        switch(type)
        {
            case UIGachaType.GoldGacha:
                // Looking up a missing id yields null, and casting null gives a null pool; types
                // other than these two cases also return null.
                pool = (GachaPool)m_GachaPools[0];
            break;

            case UIGachaType.CardGacha:
                pool = (GachaPool)m_GachaPools[1];
            break;
        }

        return pool;
    }
}
