/*
 * Converts a property's emergency plan between its transfer and component forms. ToModel is
 * synchronous and maps locations and contacts through the private list helpers. ToDto is async
 * because, when the user has picked a new file, it reads that file's bytes through PopulateFile
 * before returning. Both return null for a null plan, but the list helpers throw if handed a null
 * collection. Some fields are renamed: ContactPerson and ContactNumber on the DTO match
 * ContactName and ContactPhone on the model.
 */
using GeoJSON.Net.Geometry;
using Brirobex.WebBlazor.Components.Models.Properties.Rules;
using BriroBex.Portable.Common.Dtos;
using BriroBex.Portable.Common.Extensions;
using Portable.Dtos;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Components.Extensions.DtoConversions
{
    internal static class EmergencyPlanDtoExtensions
    {
        internal static EmergencyPlanModel ToModel(this EmergencyPlanDto dto)
        {
            if (dto is null)
            {
                return null;
            }

            return new()
            {
                EmergencyServiceNumber = dto.EmergencyServiceNumber,
                RapidNumber = dto.RapidNumber,
                ContactName = dto.ContactPerson,
                ContactPhoneCountryCode = dto.ContactPhoneCountryCode,
                ContactPhone = dto.ContactNumber,
                FileUploadModel = new()
                {
                    FileId = dto.FileId,
                    FileLink = "api/" + dto.FileLink,
                    FileDescription = dto.FileDescription
                },
                EmergencyLocations = ToLocationModels(dto.Locations),
                CustomContacts = ToContactModels(dto.CustomContacts),
            };
        }

        internal static async Task<EmergencyPlanDto> ToDto(this EmergencyPlanModel model)
        {
            if (model is null)
            {
                return null;
            }

            EmergencyPlanDto dto = new()
            {
                EmergencyServiceNumber = model.EmergencyServiceNumber,
                RapidNumber = model.RapidNumber,
                ContactPerson = model.ContactName,
                ContactPhoneCountryCode = model.ContactPhoneCountryCode,
                ContactNumber = model.ContactPhone,
                FileId = model.FileUploadModel?.FileId,
                FileLink = model.FileUploadModel?.FileLink,
                FileDescription = model.FileUploadModel?.FileDescription,
                Locations = ToLocationDtos(model.EmergencyLocations),
                CustomContacts = ToContactDtos(model.CustomContacts)
            };

            // Only a newly chosen browser file is read, so a file referenced only by id sends no
            // NewFileData.
            if (model.FileUploadModel?.FileObject != null)
            {
                dto.NewFileData = await model.FileUploadModel.FileObject.PopulateFile();
            }

            return dto;
        }

        internal static EmergencyContactDto ToContactDto(this EmergencyContactModel model)
        {
            return new EmergencyContactDto
            {
                Name = model.Name,
                PhoneNumberCountryCode = model.PhoneNumberCountryCode,
                PhoneNumber = model.PhoneNumber,
                Type = model.Type                   
            };
        }

        /// <summary>
        /// ToFeatureOrNull wraps each geometry as a feature, and the location type is kept
        /// alongside it.
        /// </summary>
        private static List<EmergencyPlanLocationDto> ToLocationDtos(IEnumerable<EmergencyLocationModel> locationModels)
        {
            return locationModels
                .Select(loc => new EmergencyPlanLocationDto
                {
                    Location = loc.Geometry.ToFeatureOrNull(),
                    Type = loc.Type
                })
                .ToList();
        }

        private static List<EmergencyLocationModel> ToLocationModels(IEnumerable<EmergencyPlanLocationDto> locationDtos)
        {
            return locationDtos
                .Select(loc => new EmergencyLocationModel(loc.Type, loc.Location.Geometry))
                .ToList();
        }

        private static List<EmergencyContactDto> ToContactDtos(IEnumerable<EmergencyContactModel> contactModels)
        {
            return contactModels
                .Select(c => c.ToContactDto())
                .ToList();
        }

        private static List<EmergencyContactModel> ToContactModels(IEnumerable<EmergencyContactDto> contactDtos)
        {
            return contactDtos
                .Select(c => new EmergencyContactModel(c.Name, c.PhoneNumberCountryCode, c.PhoneNumber, c.Type))
                .ToList();
        }
    }
}
