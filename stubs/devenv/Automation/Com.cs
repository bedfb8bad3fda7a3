// Stands in for Visual Studio's automation model (EnvDTE): hands the model objects out as the real EnvDTE interfaces.
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace Devenv.Automation
{
    /// <summary>A model object of the IDE; callers see it through the interfaces it names.</summary>
    abstract class Model
    {
        readonly Type[] types;
        object com;

        protected Model(params Type[] types) { this.types = types; }

        /// <summary>The object handed to callers: castable to the named interfaces, each call landing on the member of this name.</summary>
        public object Com { get { return com ?? (com = new Proxy(this, types).GetTransparentProxy()); } }

        public static T Of<T>(object com) where T : Model { return (T)((Proxy)RemotingServices.GetRealProxy(com)).Target; }

        public static string Win(string path) { return path.Replace('/', '\\'); }
        public static string Unix(string path) { return path.Replace('\\', '/'); }

        class Proxy : RealProxy, IRemotingTypeInfo
        {
            public readonly Model Target;
            readonly Type[] types;

            public Proxy(Model target, Type[] types) : base(types[0]) { Target = target; this.types = types; }

            public string TypeName { get; set; }
            public bool CanCastTo(Type t, object o) { return types.Any(t.IsAssignableFrom); }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                MethodInfo m = Target.GetType().GetMethod(call.MethodName, BindingFlags.Public | BindingFlags.Instance);
                if (m == null)
                    return new ReturnMessage(new NotImplementedException(Target.GetType().Name + "." + call.MethodName), call);
                object[] args = call.Args.Select(a => a != null && RemotingServices.IsTransparentProxy(a) ? ((Proxy)RemotingServices.GetRealProxy(a)).Target : a).ToArray();
                try
                {
                    object ret = m.Invoke(Target, args);
                    return new ReturnMessage(Wrap(ret), args.Select(Wrap).ToArray(), args.Length, call.LogicalCallContext, call);
                }
                catch (TargetInvocationException e) { return new ReturnMessage(e.InnerException, call); }
            }

            static object Wrap(object o) { return o is Model ? ((Model)o).Com : o; }
        }
    }
}
