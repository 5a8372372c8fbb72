/*
 * Contract for a disposable serial link that sends bytes and reports replies through
 * OnDataArrived.
 */
using System;

namespace Communication
{
    public interface IDeviceIO : IDisposable
    {
        event DataArrivedDelegate OnDataArrived;       
        string Port { get; }

        void Send(byte[] data, int bytesToReceive);        

        bool Equals(object obj);
        void Dispose();
    }
}
