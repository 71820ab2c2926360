/*
 * Turns upload forms into transfer objects. The three async ToDto overloads share one pattern.
 * Each returns null for a null model and copies the form's plain fields. Only if a browser file
 * was chosen does it read the file's contents into NewFileData through PopulateFile.
 * FileModelExtensions covers a file already held in memory and takes its bytes from GetBytes.
 */
using Microsoft.AspNetCore.Components.Forms;
using Brirobex.WebBlazor.Components.Models;
using Brirobex.WebBlazor.Components.Models.Properties.Files;
using Portable.Dtos;
using Portable.Dtos.BulkUpload;
using System;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Components.Extensions.DtoConversions
{
    public static class FileModelExtensions
    {
        public static FileUploadDto ToFileUploadDto(this FileModel file)
        {
            return new FileUploadDto
            {
                Name = file.Name,
                Data = file.GetBytes()
            };
        }
    }

    internal static class FileUploadExtensions
    {
        public static async Task<PreprocessDto> ToDto(this PreprocessModel model)
        {
            if (model is null)
            {
                return null;
            }

            PreprocessDto dto = new()
            {
                Name = model.Name,
                IsPublic = model.IsPublic
            };

            if (model.FileUploadModel?.FileObject != null)
            {
                dto.NewFileData = await model.FileUploadModel.FileObject.PopulateFile();
            }

            return dto;
        }

        public static async Task<BulkUploadDto> ToDto(this BulkUploadModel model)
        {
            if (model is null)
            {
                return null;
            }

            BulkUploadDto dto = new()
            {
                CompanyId = model.CompanyId,
                ConnectionType = model.ConnectionType,
                Name = model.Name
            };

            if (model.FileUploadModel?.FileObject != null)
            {
                dto.NewFileData = await model.FileUploadModel.FileObject.PopulateFile();
            }

            return dto;
        }

        public static async Task<UserBulkUploadDto> ToDto(this UserBulkUploadModel model)
        {
            if (model is null)
            {
                return null;
            }

            UserBulkUploadDto dto = new()
            {
                RegistrationType = model.RegistrationType,
                Referral = model.Referral
            };

            if (model.FileUploadModel?.FileObject != null)
            {
                dto.NewFileData = await model.FileUploadModel.FileObject.PopulateFile();
                // The file name comes from the upload model's FileId and is set only when a file
                // is attached; otherwise it stays unset.
                dto.FileName = model.FileUploadModel.FileId;
            }

            return dto;
        }

        public static async Task<byte[]> PopulateFile(this IBrowserFile file)
        {
            // 20971520 bytes (20 MiB) is passed as the maximum allowed size, so OpenReadStream
            // makes a larger file fail instead of reading it. The stream is then collected into a
            // byte array.
            return await file.OpenReadStream(20971520).ToByteArray();
        }
    }
}
