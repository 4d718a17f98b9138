/*
 * Combinable number-format flags; SHOW_SIGN_AND_CURRENCY equals 0x6.
 */
using System;


[Flags]
public enum NumberFormatOptions {
    NONE = 0,
    SHOW_CURRENCY = 0x2,
    SHOW_SIGN = 0x4,
    SHOW_THOUSAND = 0x8,

    SHOW_SIGN_AND_CURRENCY = SHOW_CURRENCY | SHOW_SIGN,
}
