/*
 * Declares an option type that adds nothing to OptionContent.
 */
using UnityEngine;

public class OC_Jump : OptionContent {}
