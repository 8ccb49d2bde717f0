using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using DecoderServiceLib;
using SELLANEX;
using Xunit;

// The console's classes share singletons (Settings, CoreService) and create forms.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SELLANEX.Tests
{
    /// <summary>The one Settings store of the test run, on a file made fresh beside the tests.</summary>
    static class TestConfig
    {
        public static readonly string FileName;
        public static readonly Settings Settings;

        static TestConfig()
        {
            FileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SELLANEX.Tests.config.xml");
            File.WriteAllText(FileName, "<?xml version='1.0' encoding='utf-8'?><configuration><sellanex></sellanex></configuration>");
            Settings = Settings.GetInstance(FileName);
        }
    }

    /// <summary>
    /// Test double of the service's IServiceObject: records each call with its in-arguments and
    /// lets the test fill return and out values.
    /// </summary>
    class ServiceDouble : RealProxy
    {
        public readonly List<string> Calls = new List<string>();
        public Func<string, object[], object> Answer = (name, args) => null;

        public ServiceDouble() : base(typeof(IServiceObject)) { }

        public IServiceObject Service { get { return (IServiceObject)GetTransparentProxy(); } }

        public override IMessage Invoke(IMessage msg)
        {
            IMethodCallMessage call = (IMethodCallMessage)msg;
            object[] args = call.Args;
            Calls.Add(call.MethodName + "(" + string.Join(",", call.InArgs) + ")");
            object ret = Answer(call.MethodName, args);
            return new ReturnMessage(ret, args, args.Length, call.LogicalCallContext, call);
        }

        /// <summary>The console's CoreService, talking to a fresh double.</summary>
        public static CoreService Attach(ServiceDouble d)
        {
            CoreService svc = CoreService.Instance(null);
            svc.IDecoderService = d.Service;
            return svc;
        }
    }
}
