/*
 * Castle logger factory in which every overload returns a new SerilogImp, ignoring the type, name
 * and level it is given. Each logger writes through Serilog's static Log, so filtering depends
 * only on Serilog's global configuration.
 */
using System;
using Castle.Core.Logging;

namespace Galroto.Logging
{
    public class SerilogFactory : ILoggerFactory
    {
        public ILogger Create(Type type)
        {
            return new SerilogImp();
        }

        public ILogger Create(string name)
        {
            return new SerilogImp();
        }

        public ILogger Create(Type type, LoggerLevel level)
        {
            return new SerilogImp();
        }

        public ILogger Create(string name, LoggerLevel level)
        {
            return new SerilogImp();
        }
    }
}
