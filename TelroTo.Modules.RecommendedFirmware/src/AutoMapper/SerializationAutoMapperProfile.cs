/*
 * Maps version 1 of the serialized settings onto the runtime RecommendedFirmwareSettings,
 * alongside the same null-tolerant Version and string conversions as the proxy profile.
 */
using AutoMapper;
using TelroTo.Modules.RecommendedFirmware.Business.Models;

namespace TelroTo.Modules.RecommendedFirmware.AutoMapper
{
    public class SerializationAutoMapperProfile : Profile
    {
        public SerializationAutoMapperProfile()
        {
            CreateMap<System.Version, string>().ConstructUsing(version => version == null ? null : version.ToString());
            CreateMap<string, System.Version>().ConstructUsing((s, context) => System.Version.TryParse(s, out var version) ? version : null);

            ConfigureSettingsV1();
        }

        private void ConfigureSettingsV1()
        {
            // Always builds a fresh settings object and ignores any destination, so the defaults
            // come from its initializers and a null source timeout keeps them. For example, with
            // Max set to 3600000 and Min null, Max becomes 3600000 and Min stays 21600000, six
            // hours.
            CreateMap<Managers.Models.Settings.Serialization.V1.RecommendedFirmwareSettings, RecommendedFirmwareSettings>()
                .ConvertUsing((src, dest) =>
                              {
                                  var settings = new RecommendedFirmwareSettings();

                                  if (src.MaxScheduleUpdateTimeout != null)
                                  {
                                      settings.MaxScheduleUpdateTimeout = src.MaxScheduleUpdateTimeout.Value;
                                  }

                                  if (src.MinScheduleUpdateTimeout != null)
                                  {
                                      settings.MinScheduleUpdateTimeout = src.MinScheduleUpdateTimeout.Value;
                                  }

                                  return settings;
                              });
        }
    }
}
