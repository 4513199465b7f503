/*
 * Adds no members or behaviour of its own to SkillBase.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class SkillNoEasy : SkillBase 
{
}
