/*
 * A plain data holder for one note: each of its ten members is an auto-property with a public
 * getter and setter, so the class enforces no rule on their values.
 */
using System;
using System.Drawing;

namespace ObroVik.AddIns.ofSimpleNotes.Domain
{
    /// <summary>
    /// One note as kept in notes.xml.
    /// </summary>
    public class Note
    {
        public int ID { get; set; }
        public DateTime Created { get; set; }
        public Point Location { get; set; }
        public Size NoteSize { get; set; }
        public int Position { get; set; }
        public OfficeApplications Applications { get; set; }
        public LinkType Link { get; set; }
        public string LinkText { get; set; }
        public NoteSkinType Skin { get; set; }
        public string Text { get; set; }
    }
}
