/*
 * Closes the generic RatioParameters over the plain RatioParameter entry and adds no members.
 */
using UnityEngine;

public class DefaultRatioParameters : RatioParameters<RatioParameter> 
{
}
