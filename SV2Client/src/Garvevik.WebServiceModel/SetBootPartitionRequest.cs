/*
 * PUT request that selects the boot partition through a PartitionSelect value and expects a
 * BootPartitionRequestResponse.
 */
using ProtoBuf;
using ServiceStack;
using Garvevik.Types;

namespace Garvevik.WebServiceModel
{
    [ProtoContract]
    [Route("/api/context/settings/boot_partition_select", "PUT")]
    public class SetBootPartitionRequest : IReturn<BootPartitionRequestResponse>
    {
        [ProtoMember(1)]
        public Garvevik.Types.PartitionSelect Partition { get; set; }
    }
}
