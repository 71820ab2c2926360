/*
 * Converts property rules between the DTO and the editable model. Each rule travels as a string in
 * a markdown-style link form, [text](link); ToModel splits it into text and hyperlink, and ToDto
 * rebuilds it. The DTO's two fixed file slots become a list of at most two files in the model, and
 * ToDto writes the first two list entries back into slot 1 and slot 2, awaiting the content of
 * newly chosen files.
 */
using Brirobex.WebBlazor.Components.Models.Properties.Files;
using Brirobex.WebBlazor.Components.Models.Properties.Rules;
using Portable.Dtos.FarmContent;
using System.Text.RegularExpressions;

namespace Brirobex.WebBlazor.Components.Extensions.DtoConversions;

public static class PropertyRulesDtoExtensions
{
    public static PropertyRulesModel ToModel(this PropertyRulesDto? dto)
    {
        // A null DTO still yields a model with empty rule and file lists, so callers can add to
        // them directly.
        if (dto is null)
        {
            return new PropertyRulesModel()
            {
                Rules = new List<IEditablePropertyRuleModel>(),
                Files = new List<IEditableFileUploadModel>(),
            };
        }

        PropertyRulesModel model = new()
        {
            FarmId = dto.FarmId,
            Id = dto.Id,
            WarningHeader = dto.WarningHeader,
            Rules = new List<IEditablePropertyRuleModel>()
        };

        foreach (var rule in dto.Rules)
        {
            // Group 1 captures the bracketed text and group 2 the parenthesised link; the link may
            // not contain whitespace, '^' or ')', but may be empty.
            var matches = Regex.Matches(rule, @"\[([^]]*)\]\(([^\s^\)]*)\)");

            if (matches.Any())
            {
                // Only the last link in a rule becomes the hyperlink.
                var text = matches[^1].Groups[1].Value;
                var link = matches[^1].Groups[2].Value;
                var index = matches[^1].Index;
                // With several links, everything before the last link, earlier links still in raw
                // form, is prefixed to its text; with a single link, any surrounding text is
                // dropped. Example: "a [b](c) d [e](f)" gives Text "a [b](c) d e" and Hyperlink
                // "f", while "see [b](c) now" gives Text "b".
                if (matches.Count > 1)
                {
                    model.Rules.Add(new PropertyRuleModel()
                    {
                        Text = rule.Substring(0, index) + text,
                        Hyperlink = link,
                    });
                }
                else
                {
                    model.Rules.Add(new PropertyRuleModel()
                    {
                        Text = text,
                        Hyperlink = link,
                    });
                }
            }
            else
            {
                // A rule with no link keeps its full text and gets an empty hyperlink.
                model.Rules.Add(new PropertyRuleModel()
                {
                    Text = rule,
                    Hyperlink = string.Empty,
                });
            }
        }

        model.Files = new List<IEditableFileUploadModel>();

        // A slot becomes a list entry only when its id is set, so if only the second slot is
        // filled it becomes the first entry and ToDto will write it back as file 1.
        if (dto.File1Id != null)
        {
            model.Files.Add(new FileUploadModel()
            {
                FileId = dto.File1Id!,
                FileDescription = dto.File1Description,
                FileLink = dto.File1Link,
            });
        }

        if (dto.File2Id != null)
        {
            model.Files.Add(new FileUploadModel()
            {
                FileId = dto.File2Id!,
                FileDescription = dto.File2Description,
                FileLink = dto.File2Link,
            });
        }

        return model;
    }

    public static async Task<PropertyRulesDto> ToDto(this PropertyRulesModel model)
    {
        PropertyRulesDto dto = new()
        {
            FarmId = model.FarmId,
            Id = model.Id,
            WarningHeader = model.WarningHeader?.Trim(),
            Rules = new List<string>()
        };

        if (model.Rules is not null)
        {
            foreach (var rule in model.Rules)
            {
                // Semicolons and the delimiter characters are stripped so the rebuilt string
                // parses back as a single link. A rule with no hyperlink is still written as
                // "[text]()", which ToModel's pattern matches with an empty link.
                string? text = rule.Text?.Trim().Replace(";", "").Replace("[", "").Replace("]", "");
                string? hyperlink = rule.Hyperlink?.Trim().Replace(";", "").Replace("(", "").Replace(")", "");
                dto.Rules.Add($"[{text}]({hyperlink})");
            }
        }


        // Only the first two files are sent, one per DTO slot; any further entries are ignored.
        if (model.Files.Any())
        {
            await PopulateFile(dto, model.Files[0], 1);

            if (model.Files.Count > 1)
            {
                await PopulateFile(dto, model.Files[1], 2);
            }
        }

        return dto;
    }

    /// <summary>
    /// Copies the file's id, description and link into the slot chosen by pos; values other than 1
    /// or 2 change nothing, and a null file leaves the slot untouched. When FileObject is set, its
    /// PopulateFile is awaited to fill that slot's bytes.
    /// </summary>
    private static async Task PopulateFile(PropertyRulesDto dto, IEditableFileUploadModel file, int pos)
    {
        if (file == null) return;

        switch (pos)
        {
            case 1:
                dto.File1Id = file.FileId;
                dto.File1Description = file.FileDescription;
                dto.File1Link = file.FileLink;
                if (file.FileObject != null)
                {
                    dto.File1Bytes= await file.FileObject.PopulateFile();
                }
                break;
            case 2:
                dto.File2Id = file.FileId;
                dto.File2Description = file.FileDescription;
                dto.File2Link = file.FileLink;
                if (file.FileObject != null)
                {
                    dto.File2Bytes = await file.FileObject.PopulateFile();
                }
                break;
        }
    }
}
