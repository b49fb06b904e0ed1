/*
 * Bit flags that choose border sides; All is a separate bit.
 */
using System;

namespace Lorrivan.Core.AsposeExtensions.Excel
{
    [Flags]
    public enum BorderSide
    {
        None = 0,
        All = 1,
        Top = 2,
        Bottom = 4,
        Left = 8,
        Right = 16,
    }
}
