/*
 * Declares an empty MonoBehaviour component with no fields or methods.
 */
using System.Security.Cryptography;
using UnityEngine;

public class StoreKitEventListener : MonoBehaviour
{
}
