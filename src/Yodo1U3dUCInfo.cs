/*
 * Holds four settings as plain get/set properties over private fields with no validation: login
 * type, orientation, environment and region code. Unset enums keep their default value and
 * RegionCode stays null.
 */
using UnityEngine;


using Yodo1JSON;

using System;



public class Yodo1U3dUCInfo
{
	private Yodo1U3dConstants.LoginType loginType;
	private	Yodo1U3dConstants.ChannelOrientation orientation;

	private	Yodo1U3dConstants.UCEnvironment evn;

	private string regionCode;



	public Yodo1U3dConstants.LoginType LoginType {
		get {
			return loginType;
		}
		set {
			loginType = value;
		}
	}

	public Yodo1U3dConstants.ChannelOrientation Orientation {
		get {
			return orientation;
		}
		set {
			orientation = value;
		}
	}

	/// <summary>
	/// Backed by the field evn.
	/// </summary>
	public Yodo1U3dConstants.UCEnvironment Environment {
		get {
			return evn;
		}
		set {
			evn = value;
		}
	}

	public string RegionCode {
		get {
			return regionCode;
		}
		set {
			regionCode = value;
		}
	}


}
