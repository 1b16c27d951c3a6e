/*
 * Binds each domain repository interface to the EF Core base repository over TunnelGasDbContext.
 * None of them adds members, so every query, insert, update and delete goes through the base class
 * and through the context's filtering and event publishing.
 */
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;

namespace Zalvotia.Ics.TunnelGas.EntityFrameworkCore;

/// <summary>
/// Deleting through this repository marks the area IsDeleted instead of removing the row, because
/// TunnelGasArea is ISoftDelete.
/// </summary>
public class TunnelGasAreaRepository(TunnelGasDbContext dbContext) : EfCoreRepository<TunnelGasDbContext, TunnelGasArea, Guid>(dbContext), ITunnelGasAreaRepository;

public class TunnelGasAreaNodeRepository(TunnelGasDbContext dbContext) : EfCoreRepository<TunnelGasDbContext, TunnelGasAreaNode, Guid>(dbContext), ITunnelGasAreaNodeRepository;

public class TunnelGasNodeTypeRepository(TunnelGasDbContext dbContext) : EfCoreRepository<TunnelGasDbContext, TunnelGasNodeType, Guid>(dbContext), ITunnelGasNodeTypeRepository;

public class TunnelGasRecordRepository(TunnelGasDbContext dbContext) : EfCoreRepository<TunnelGasDbContext, TunnelGasRecord, Guid>(dbContext), ITunnelGasRecordRepository;

public class TunnelGasAlarmRecordRepository(TunnelGasDbContext dbContext) : EfCoreRepository<TunnelGasDbContext, TunnelGasAlarmRecord, Guid>(dbContext), ITunnelGasAlarmRecordRepository;
