/*
 * Holds one to-do task and the defaults a new task starts from. The constructors take color,
 * priority and reference type from SimpleNotes.TaskSettings, and Copy builds a duplicate from a
 * prototype. For XML, Color is skipped and stored as an HTML color string through
 * SerializableColorValue.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Xml.Serialization;

namespace ObroVik.AddIns.ofSimpleNotes.Domain {

  [DebuggerDisplay("[{OrdinalNumber}] {Text}")]
  public sealed class Task {

    public Task() {
      // Text starts as an empty string rather than null. CreationDate takes the local time at
      // construction.
      this.Color = SimpleNotes.TaskSettings.DefaultBackgroundColor;
      this.CreationDate = DateTime.Now;
      this.Priority = SimpleNotes.TaskSettings.DefaultPriority;
      this.ReferenceType = SimpleNotes.TaskSettings.DefaultReferenceType;
      this.Text = string.Empty;
    }
    public Task(int ordinalNumber, string text) : this() {
      this.OrdinalNumber = ordinalNumber;
      this.Text = text;
    }

    /// <summary>
    /// Null in gives null out. CreationDate is not copied, so the copy gets the time at which Copy
    /// runs.
    /// </summary>
    public static Task Copy(Task prototypeTask) {
      if (prototypeTask == null) {
        return null;
      }

      return new Task() {
        BoldText = prototypeTask.BoldText,
        Color = prototypeTask.Color,
        Complete = prototypeTask.Complete,
        OrdinalNumber = prototypeTask.OrdinalNumber,
        Priority = prototypeTask.Priority,
        ReferenceType = prototypeTask.ReferenceType,
        Text = prototypeTask.Text
      };
    }

    public bool BoldText { get; set; }

    public DateTime CreationDate { get; set; }

    public bool Complete { get; set; }

    /// <summary>
    /// The XML form stores the color through SerializableColorValue instead.
    /// </summary>
    [XmlIgnore]
    public Color Color { get; set; }

    public bool HasColor {
      // Any color other than the configured default background counts as set.
      get { return this.Color != SimpleNotes.TaskSettings.DefaultBackgroundColor; }
    }

    public int OrdinalNumber { get; set; }

    public PriorityType Priority { get; set; }

    public TaskReferenceType ReferenceType { get; set; }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public string SerializableColorValue {
      // ToHtml writes known colors by name, such as "Red", and others as "#RRGGBB". FromHtml reads
      // either form back when the XML is loaded.
      get { return ColorTranslator.ToHtml(this.Color); }
      set { this.Color = ColorTranslator.FromHtml(value); }
    }

    public string Text { get; set; }
  }
}
