/*
 * Serializable pair of strings that is edited in the Inspector and read-only from code.
 */
using UnityEngine;
using System;

[Serializable]
public struct ValuePair
{
    [SerializeField]
    private string m_key;

    [SerializeField]
    private string m_value;

    public string Key { get { return m_key; } }
    public string Value { get { return m_value; } }
}
