using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel.Description;

namespace KactusDiscovery
{
    /// <summary>
    /// Lets every operation of a contract carry object[] values in object parameters and results.
    /// The contract declares that type with ServiceKnownType, which Mono's formatter reads only on
    /// asynchronous operations; on .NET Framework this changes nothing.
    /// </summary>
    public class KnownArraysBehavior : DataContractSerializerOperationBehavior
    {
        public KnownArraysBehavior(OperationDescription operation) : base(operation)
        {
        }

        public override XmlObjectSerializer CreateSerializer(Type type, string name, string ns, IList<Type> knownTypes)
        {
            if (!knownTypes.Contains(typeof(object[])))
                knownTypes.Add(typeof(object[]));
            return base.CreateSerializer(type, name, ns, knownTypes);
        }

        /// <summary>Puts the behavior in place of the default one on each operation of the endpoint.</summary>
        public static void Apply(ServiceEndpoint endpoint)
        {
            foreach (OperationDescription operation in endpoint.Contract.Operations)
            {
                operation.Behaviors.Remove<DataContractSerializerOperationBehavior>();
                operation.Behaviors.Add(new KnownArraysBehavior(operation));
            }
        }
    }
}
