/*
 * Adds a parameterless Reset to IDisposable for objects kept in a pool.
 */
using System;

public interface IPooledObjSupporter : IDisposable
{
    void Reset();
}
