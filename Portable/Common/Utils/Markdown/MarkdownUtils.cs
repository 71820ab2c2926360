/*
 * Turns stored markdown into HTML line by line, and turns HTML back into markdown by walking the
 * parsed DOM. ToHtml sorts each line into blank, heading, list item or plain text, and between
 * lines holds either an open paragraph or an open list, never both. Inline then formats the text
 * inside a line. FromHtml parses the HTML with AngleSharp and passes each top-level body node to
 * AppendBlock. AppendBlock writes block tags as markdown lines and uses the recursive
 * InlineMarkdown for the text inside them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using AngleSharp.Dom;
using AngleSharp.Html.Parser;

namespace BriroBex.Portable.Common.Utils.Markdown;

/// <summary>
/// Converts between the markdown that is stored and the HTML that the editor shows, for the parts both
/// share: headings, paragraphs, line breaks, bold, italic, links and bulleted or numbered lists.
/// </summary>
public static class MarkdownUtils
{
    /// <summary>
    /// Markdown to HTML; text that looks like HTML is shown as text, not run.
    /// </summary>
    public static string ToHtml(string markdown)
    {
        if (string.IsNullOrWhiteSpace(markdown))
        {
            return string.Empty;
        }

        var html = new StringBuilder();
        string openList = null;
        var paragraph = new List<string>();

        void CloseParagraph()
        {
            if (paragraph.Count > 0)
            {
                // Plain lines that follow one another share a paragraph, joined by line breaks,
                // e.g. "a\nb" gives "<p>a<br>b</p>".
                html.Append("<p>").Append(string.Join("<br>", paragraph)).Append("</p>");
                paragraph.Clear();
            }
        }

        void CloseList()
        {
            if (openList != null)
            {
                html.Append($"</{openList}>");
                openList = null;
            }
        }

        // Turning "\r\n" into "\n" makes both line-end styles split the same way.
        foreach (var rawLine in markdown.Replace("\r\n", "\n").Split('\n'))
        {
            var line = rawLine.TrimEnd();
            // A heading needs a space after its one to six "#" signs, so "#tag" stays paragraph
            // text. "1) item" counts as numbered just like "1. item".
            var heading = Regex.Match(line, @"^(#{1,6})\s+(.*)$");
            var bullet = Regex.Match(line, @"^\s*[-*+]\s+(.*)$");
            var numbered = Regex.Match(line, @"^\s*\d+[.)]\s+(.*)$");

            if (line.Trim().Length == 0)
            {
                CloseParagraph();
                CloseList();
            }
            else if (heading.Success)
            {
                CloseParagraph();
                CloseList();
                var level = heading.Groups[1].Length;
                html.Append($"<h{level}>{Inline(heading.Groups[2].Value)}</h{level}>");
            }
            else if (bullet.Success || numbered.Success)
            {
                CloseParagraph();
                var listTag = bullet.Success ? "ul" : "ol";
                // Switching between bullets and numbers closes the first list, e.g. "- a" then "1.
                // b" gives "<ul><li>a</li></ul><ol><li>b</li></ol>".
                if (openList != listTag)
                {
                    CloseList();
                    html.Append($"<{listTag}>");
                    openList = listTag;
                }

                html.Append($"<li>{Inline((bullet.Success ? bullet : numbered).Groups[1].Value)}</li>");
            }
            else
            {
                // A plain line straight after a list item ends the list, so an item cannot run on
                // over two lines.
                CloseList();
                paragraph.Add(Inline(line.Trim()));
            }
        }

        // At most one of the two is still open here, because each kind of line closes the other.
        CloseParagraph();
        CloseList();
        return html.ToString();
    }

    /// <summary>
    /// HTML to markdown; tags without a markdown form keep only their text.
    /// </summary>
    public static string FromHtml(string html)
    {
        if (string.IsNullOrWhiteSpace(html))
        {
            return string.Empty;
        }

        var document = new HtmlParser().ParseDocument(html);
        var markdown = new StringBuilder();
        foreach (var node in document.Body.ChildNodes)
        {
            AppendBlock(node, markdown);
        }

        // Blocks end in "\n\n" and lists add one more newline, so runs of three or more are cut
        // down to one blank line. Trim drops the last block's trailing newlines.
        return Regex.Replace(markdown.ToString(), @"\n{3,}", "\n\n").Trim();
    }

    private static string Inline(string text)
    {
        // Encoding comes first, so the link, strong and em tags added below are the only markup in
        // the result.
        var encoded = WebUtility.HtmlEncode(text);
        encoded = Regex.Replace(encoded, @"\[([^\]]+)\]\(([^)\s]+)\)", m =>
            $"<a href=\"{(m.Groups[2].Value.StartsWith("javascript:") ? "#" : m.Groups[2].Value)}\">{m.Groups[1].Value}</a>");
        // Bold is matched before italic, so "**a**" is not read as two single asterisks.
        encoded = Regex.Replace(encoded, @"\*\*(.+?)\*\*|__(.+?)__", m => $"<strong>{m.Groups[1].Value}{m.Groups[2].Value}</strong>");
        return Regex.Replace(encoded, @"\*(.+?)\*|_(.+?)_", m => $"<em>{m.Groups[1].Value}{m.Groups[2].Value}</em>");
    }

    private static void AppendBlock(INode node, StringBuilder markdown)
    {
        if (node is not IElement element)
        {
            var text = node.TextContent.Trim();
            if (text.Length > 0)
            {
                markdown.Append(text).Append("\n\n");
            }

            return;
        }

        switch (element.LocalName)
        {
            case "h1" or "h2" or "h3" or "h4" or "h5" or "h6":
                // The level comes from the tag name's digit, e.g. "h3" gives '3' - '0' = 3 and so
                // "### ".
                markdown.Append(new string('#', element.LocalName[1] - '0')).Append(' ')
                    .Append(InlineMarkdown(element)).Append("\n\n");
                break;
            case "ul" or "ol":
                // Numbering starts at 1 for each list and counts only the list's direct li
                // children.
                var number = 1;
                foreach (var item in element.Children.Where(c => c.LocalName == "li"))
                {
                    markdown.Append(element.LocalName == "ul" ? "- " : $"{number++}. ")
                        .Append(InlineMarkdown(item)).Append('\n');
                }

                markdown.Append('\n');
                break;
            // A div adds no markdown of its own. Its children become separate blocks.
            case "div":
                foreach (var child in element.ChildNodes)
                {
                    AppendBlock(child, markdown);
                }

                break;
            default:
                markdown.Append(InlineMarkdown(element)).Append("\n\n");
                break;
        }
    }

    private static string InlineMarkdown(INode node)
    {
        var text = new StringBuilder();
        foreach (var child in node.ChildNodes)
        {
            if (child is not IElement element)
            {
                text.Append(child.TextContent);
                continue;
            }

            var inner = InlineMarkdown(element);
            // Inner content is converted first and then wrapped, e.g. "<b><i>x</i></b>" gives
            // "***x***". A br gives "\n", which ToHtml turns back into a br inside the same
            // paragraph.
            text.Append(element.LocalName switch
            {
                "strong" or "b" => $"**{inner}**",
                "em" or "i" => $"*{inner}*",
                "a" => $"[{inner}]({element.GetAttribute("href")})",
                "br" => "\n",
                _ => inner
            });
        }

        return text.ToString();
    }
}
