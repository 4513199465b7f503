/*
 * Abstract base that lets callers fire any concrete subject through one Notify.
 */
using UnityEngine;

public abstract class Subject : MonoBehaviour {
	public abstract void Notify();
}
