/*
 * Declares the AutoMapper maps between entities, their DTOs and the alarm event object. DTO names
 * such as AreaName, NodeName and TypeName are ignored so that startup validation passes, and the
 * services fill those names in themselves.
 */
using Zalvotia.Ics.TunnelGas.Clients;
using Zalvotia.Ics.TunnelGas.Clients.Dtos;
using Zalvotia.Ics.TunnelGas.Records;
using Zalvotia.Ics.TunnelGas.Records.Dtos;
using AutoMapper;

namespace Zalvotia.Ics.TunnelGas;

public class TunnelGasApplicationAutoMapperProfile : Profile
{
    public TunnelGasApplicationAutoMapperProfile()
    {
        // TunnelGasArea
        CreateMap<TunnelGasArea, TunnelGasAreaDto>();
        // MemberList.Source makes validation require that every member of the input DTO maps onto
        // the entity, rather than that every entity member is filled.
        CreateMap<CreateUpdateTunnelGasAreaDto, TunnelGasArea>(MemberList.Source);

        // TunnelGasAreaNode
        CreateMap<TunnelGasAreaNode, TunnelGasAreaNodeDto>()
            .ForMember(x => x.TypeName, ops => ops.Ignore());
        CreateMap<CreateTunnelGasAreaNodeDto, TunnelGasAreaNode>(MemberList.Source);
        CreateMap<UpdateTunnelGasAreaNodeDto, TunnelGasAreaNode>(MemberList.Source);

        // TunnelGasRecord
        CreateMap<TunnelGasRecord, TunnelGasRecordDto>()
            .ForMember(x => x.AreaName, ops => ops.Ignore())
            .ForMember(x => x.NodeName, ops => ops.Ignore());

        // TunnelGasNodeType
        CreateMap<TunnelGasNodeType, TunnelGasNodeTypeDto>();
        CreateMap<CreateUpdateTunnelGasNodeTypeDto, TunnelGasNodeType>(MemberList.Source);

        // TunnelGasAlarmRecord
        CreateMap<TunnelGasAlarmRecord, TunnelGasAlarmRecordDto>()
            .ForMember(x => x.AreaName, ops => ops.Ignore())
            .ForMember(x => x.NodeName, ops => ops.Ignore());
        // The distributed event options in the application module use this map to turn alarm
        // record changes into event payloads.
        CreateMap<TunnelGasAlarmRecord, Records.Etos.TunnelGasAlarmRecordEto>();
    }
}
