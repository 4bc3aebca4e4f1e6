/*
 * Data for a menu item: strings for text, handler, icon, shortcut, category and type; integers for
 * paint, check and dock settings; enabled and begin-group flags; and Parent and Childs links that
 * form the menu tree.
 */
using System;
using System.Collections.Generic;

namespace ValnoLio.Frameworks.WindowsUI.Menus
{
    public interface IMenuItemEntity
    {
        string Id { get;set; }
        string Text { get; set; }
        string Handler { get; set; }
        string Target { get; set; }
        string Icon { get; set; }
        string Type { get; set; }
        int CheckStyle { get; set; }
        int PaintStyle { get; set; }
        bool Enabled { get; set; }
        bool BeginGroup { get; set; }
        string Shortcut { get; set; }
        string Category { get; set; }
        int DockStyle { get; set; }
        int DockColumn { get; set; }
        int DockRow { get; set; }
        IMenuItemEntity Parent { get; set; }
        List<IMenuItemEntity> Childs { get; set; }

    }
}
