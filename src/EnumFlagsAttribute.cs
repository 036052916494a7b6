/*
 * Empty attribute that can mark serialized fields; it adds no members.
 */
using UnityEngine;

public class EnumFlagsAttribute : PropertyAttribute
{

}
