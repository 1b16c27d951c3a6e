// Stand-in for ABP's object mapping (Volo.Abp.ObjectMapping, Volo.Abp.AutoMapper), over AutoMapper.
using AutoMapper;
using Microsoft.Extensions.Options;
using Volo.Abp.ObjectMapping;

namespace Volo.Abp.ObjectMapping
{
    public interface IObjectMapper
    {
        TDestination Map<TSource, TDestination>(TSource source);
        TDestination Map<TSource, TDestination>(TSource source, TDestination destination);
    }
}

namespace Volo.Abp.AutoMapper
{
    public class AbpAutoMapperModule : AbpModule;

    public class AbpAutoMapperOptions
    {
        internal List<(Type Module, bool Validate)> Maps { get; } = [];
        public void AddMaps<TModule>(bool validate = false) => Maps.Add((typeof(TModule), validate));
    }

    public class AutoMapperObjectMapper(IMapper mapper) : IObjectMapper
    {
        public TDestination Map<TSource, TDestination>(TSource source) => mapper.Map<TSource, TDestination>(source);
        public TDestination Map<TSource, TDestination>(TSource source, TDestination destination) => mapper.Map(source, destination);
    }

    public static class AbpAutoMapperServiceCollectionExtensions
    {
        public static IServiceCollection AddAutoMapperObjectMapper<TContext>(this IServiceCollection services) =>
            services.AddSingleton<IObjectMapper, AutoMapperObjectMapper>().AddSingleton(provider =>
            {
                var maps = provider.GetRequiredService<IOptions<AbpAutoMapperOptions>>().Value.Maps;
                var configuration = new MapperConfiguration(c => c.AddMaps(maps.Select(m => m.Module)));
                // Once any module asks for validation, this checks the whole configuration,
                // whereas ABP validates only the profiles of the modules that ask.
                if (maps.Any(m => m.Validate))
                {
                    configuration.AssertConfigurationIsValid();
                }
                return configuration.CreateMapper();
            });
    }
}
