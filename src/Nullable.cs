/*
 * Makes a Nullable usable as a condition: true unless null.
 */
using System;

public class Nullable
{
    public static implicit operator bool(Nullable o)
    {
        return !(o == null);
    }
}
