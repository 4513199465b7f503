/*
 * Detects iPhone X class devices: IsiPhoneX compares the iPhoneModel string against six hardware
 * identifier constants, with a Windows editor shortcut based on screen width.
 */
using UnityEngine;

public class UDeviceGen
{
    #region iPhone Models

    private const string IPHONE_MODEL_X_1 = "iPhone10,3";
    private const string IPHONE_MODEL_X_2 = "iPhone10,6";
    private const string IPHONE_MODEL_XR = "iPhone11,8";
    private const string IPHONE_MODEL_XS = "iPhone11,2";
    private const string IPHONE_MODEL_XSMax_1 = "iPhone11,6";
    private const string IPHONE_MODEL_XSMax_2 = "iPhone11,4";
#endregion

#region Public Properties

    public static string iPhoneModel
    {
        get { return string.Empty;
        }
    }

	public static bool IsiPhoneX
    {
        get
        {
            // In the Windows editor, a screen exactly 2436 pixels wide counts as a match before
            // any model check.
            if (Application.platform == RuntimePlatform.WindowsEditor && Screen.width == 2436)
            {
                return true;
            }

            // Any model string outside the six cases, including an empty one, gives false.
            switch (iPhoneModel)
            {
                case IPHONE_MODEL_X_1:
                case IPHONE_MODEL_X_2:
                case IPHONE_MODEL_XR:
                case IPHONE_MODEL_XS:
                case IPHONE_MODEL_XSMax_1:
                case IPHONE_MODEL_XSMax_2:
                    return true;
                default:
                    return false;
            }
        }

	}

    #endregion
}
