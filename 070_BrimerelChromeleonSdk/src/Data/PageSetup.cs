/*
 * Exposes the six header and footer sections of a report sheet's page setup as plain text. Each
 * section is stored as a single string that holds both a font and text. Getters split it with
 * HeaderFooterParser.ReadFontAndText and return only the text. Setters first refuse changes on a
 * protected sheet, then combine the new text with the font already stored for that section, so a
 * caller can change wording without losing formatting. After writing, a setter flags the sheet as
 * modified and calls ForceChanged on the data item reached through its Parent.
 */
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.UserInterface.VisualComponents.ReportDefinition;
using Mivotor.Common.Controls;
using System;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Interfaces;
using Brimerel.Torrerix.Sdk.Properties;

namespace Brimerel.Torrerix.Sdk.Data
{
    /// <summary>
    /// Represents the page setup.
    /// </summary>
    internal class PageSetup : AdapterItem<ISheetDescription>, IPageSetup
    {
        /// <summary>
        /// Creates and initializes a new instance of the <see cref="PageSetup"/> class.
        /// </summary>
        public PageSetup(ISheetDescription adaptee) : base(adaptee){}

        #region IPageSetup members
        
        /// <summary>
        /// Gets or sets the footer for the center of the page.
        /// </summary>
        public string CenterFooter
        {
            // The font is parsed out but discarded. Only the text part of the stored section
            // reaches the caller.
            get
            {
                System.Drawing.Font font;
                string footer;
                HeaderFooterParser.ReadFontAndText(Adaptee.Renderer.PageSetup.CenterFooter, out font, out footer);
                return footer;
            }

            // The protection check runs before anything is read or written. On a protected sheet
            // the stored section is left untouched and the caller gets an
            // InvalidOperationException.
            set
            {
                CheckSheetIsProtected();

                System.Drawing.Font font;
                string tempFooter;
                // The stored section is parsed only to recover its font. The old text in
                // tempFooter is thrown away and replaced by value.
                HeaderFooterParser.ReadFontAndText(Adaptee.Renderer.PageSetup.CenterFooter, out font, out tempFooter);
                // Rebuilds the stored string from the new text and the recovered font. For
                // example, if the centre footer was stored with a bold font, it keeps that font
                // after its text is replaced.
                Adaptee.Renderer.PageSetup.CenterFooter = HeaderFooterParser.FormatFrom(value, font);
                // Both steps run on every set. The sheet is flagged as modified, and ForceChanged
                // is called on the data item reached through Parent.
                Adaptee.IsModified = true;
                Adaptee.Parent.DataItem.ForceChanged();
            }
        }

        /// <summary>
        /// Gets or sets the header for the center of the page.
        /// </summary>
        public string CenterHeader
        {
            get
            {
                System.Drawing.Font font;
                string header;
                HeaderFooterParser.ReadFontAndText(Adaptee.Renderer.PageSetup.CenterHeader, out font, out header);
                return header;
            }

            set
            {
                // Follows the same sequence as the other setters: protection check, font recovery,
                // reformat, then mark the sheet and its data item as changed.
                CheckSheetIsProtected();

                System.Drawing.Font font;
                string tempHeader;
                HeaderFooterParser.ReadFontAndText(Adaptee.Renderer.PageSetup.CenterHeader, out font, out tempHeader);
                Adaptee.Renderer.PageSetup.CenterHeader = HeaderFooterParser.FormatFrom(value, font);
                Adaptee.IsModified = true;
                Adaptee.Parent.DataItem.ForceChanged();
            }
        }

        /// <summary>
        /// Gets or sets the footer for the left of the page.
        /// </summary>
        public string LeftFooter
        {
            get
            {
                System.Drawing.Font font;
                string footer;
                HeaderFooterParser.ReadFontAndText(Adaptee.Renderer.PageSetup.LeftFooter, out font, out footer);
                return footer;
            }

            set
            {
                CheckSheetIsProtected();

                System.Drawing.Font font;
                string tempFooter;
                HeaderFooterParser.ReadFontAndText(Adaptee.Renderer.PageSetup.LeftFooter, out font, out tempFooter);
                Adaptee.Renderer.PageSetup.LeftFooter = HeaderFooterParser.FormatFrom(value, font);
                Adaptee.IsModified = true;
                Adaptee.Parent.DataItem.ForceChanged();
            }
        }

        /// <summary>
        /// Gets or sets the header for the left of the page.
        /// </summary>
        public string LeftHeader
        {
            get
            {
                System.Drawing.Font font;
                string header;
                HeaderFooterParser.ReadFontAndText(Adaptee.Renderer.PageSetup.LeftHeader, out font, out header);
                return header;
            }

            set
            {
                // On a protected sheet this throws before the stored left header or its font is
                // read.
                CheckSheetIsProtected();

                System.Drawing.Font font;
                string tempHeader;
                HeaderFooterParser.ReadFontAndText(Adaptee.Renderer.PageSetup.LeftHeader, out font, out tempHeader);
                Adaptee.Renderer.PageSetup.LeftHeader = HeaderFooterParser.FormatFrom(value, font);
                Adaptee.IsModified = true;
                Adaptee.Parent.DataItem.ForceChanged();
            }
        }

        /// <summary>
        /// Gets or sets the footer for the right of the page.
        /// </summary>
        public string RightFooter
        {
            get
            {
                System.Drawing.Font font;
                string footer;
                HeaderFooterParser.ReadFontAndText(Adaptee.Renderer.PageSetup.RightFooter, out font, out footer);
                return footer;
            }

            set
            {
                CheckSheetIsProtected();

                System.Drawing.Font font;
                string tempFooter;
                HeaderFooterParser.ReadFontAndText(Adaptee.Renderer.PageSetup.RightFooter, out font, out tempFooter);
                Adaptee.Renderer.PageSetup.RightFooter = HeaderFooterParser.FormatFrom(value, font);
                Adaptee.IsModified = true;
                Adaptee.Parent.DataItem.ForceChanged();
            }
        }

        /// <summary>
        /// Gets or sets the header for the right of the page.
        /// </summary>
        public string RightHeader
        {
            // Uses an explicit this.Adaptee but otherwise works exactly like the other five
            // sections.
            get
            {
                System.Drawing.Font font;
                string header;
                HeaderFooterParser.ReadFontAndText(this.Adaptee.Renderer.PageSetup.RightHeader, out font, out header);
                return header;
            }

            set
            {
                CheckSheetIsProtected();

                System.Drawing.Font font;
                string tempHeader;
                HeaderFooterParser.ReadFontAndText(this.Adaptee.Renderer.PageSetup.RightHeader, out font, out tempHeader);
                this.Adaptee.Renderer.PageSetup.RightHeader = HeaderFooterParser.FormatFrom(value, font);
                this.Adaptee.IsModified = true;
                this.Adaptee.Parent.DataItem.ForceChanged();
            }
        }

        #endregion

        /// <summary>
        /// Only the setters call this check. Reading headers and footers is still allowed on a
        /// protected sheet.
        /// </summary>
        private void CheckSheetIsProtected()
        {
            if (Adaptee.Renderer.Protected)
            {
                throw new InvalidOperationException(ImplResources.ModificationOfProtectedSheetIsNotAllowed);
            }
        }
    }
}
