/*
 * Disposable receiver told when a mount session fails, with an error description.
 */
using System;

namespace SyraVo
{
    public interface IMountSink : IDisposable
    {
        void OnMountSessionFailed(object sender, string errDescr);
    }
}
