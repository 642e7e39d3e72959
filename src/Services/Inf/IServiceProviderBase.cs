/*
 * Lets a caller dispose any service provider, closing its channel, without knowing TChannel.
 */
using System;

namespace ZenmeNex.Common.Services.Inf
{
    public interface IServiceProviderBase : IDisposable
    {
    }
}
