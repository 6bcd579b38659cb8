/*
 * Stores the add-in's settings under HKEY_CURRENT_USER. The first-start flag is kept in a shared
 * key, while the active tab, completed-tasks visibility and pane visibility are kept in a key for
 * each host. The constructor opens both keys for writing. A key that does not exist is never
 * created: its getters return defaults and its setters do nothing. Booleans are saved as 0 or 1
 * and the tab as its integer value, all as DWORD values.
 */
using ObroVik.AddIns.ofSimpleNotes.Widgets;
using Microsoft.Win32;
using System;

namespace ObroVik.AddIns.ofSimpleNotes {
  public sealed class RegistryHelper {

    public const string ActiveTabTypeValueName = "ActiveTabType";
    public const string CommonAddinRegistryKey = @"Software\Add-in Express\Note and Do for Office";
    public const string CompletedTasksHiddenValueName = "CompletedTasksHidden";    
    public const string FirstStartValueName = "FirstStart";
    public const string PaneVisibilityValueName = "PaneVisible";    

    private RegistryKey _commonKey;
    private RegistryKey _hostRelatedKey;

    public RegistryHelper(string hostRelatedRegistryPath) {
      // OpenSubKey returns null for a missing key, which the property guards below check.
      _commonKey = Registry.CurrentUser.OpenSubKey(CommonAddinRegistryKey, true);
      _hostRelatedKey = Registry.CurrentUser.OpenSubKey(hostRelatedRegistryPath, true);
    }

    public MainControlTabType ActiveTab {
      get {
        if (_hostRelatedKey == null) {
          return MainControlTabType.Note;
        }

        object regValue = _hostRelatedKey.GetValue(ActiveTabTypeValueName);
        if (regValue != null) {
          // A stored value that names no tab, such as 7, falls back to Note, as does a missing
          // value.
          if (Enum.IsDefined(typeof(MainControlTabType), regValue)) {
            return (MainControlTabType)regValue;
          }
          else {
            return MainControlTabType.Note;
          }
        }
        return MainControlTabType.Note;
      }

      set {
        if (_hostRelatedKey == null) {
          return;
        }
        _hostRelatedKey.SetValue(ActiveTabTypeValueName, Convert.ToInt32(value), RegistryValueKind.DWord);
      }
    }
    public bool CompletedTasksHidden {
      get {
        if (_hostRelatedKey == null) {
          return false;
        }
        object regValue = _hostRelatedKey.GetValue(CompletedTasksHiddenValueName);
        // Convert.ToBoolean gives false for a missing value and true for any nonzero DWORD.
        return Convert.ToBoolean(regValue);
      }

      set {
        if (_hostRelatedKey == null) {
          return;
        }
        _hostRelatedKey.SetValue(CompletedTasksHiddenValueName, Convert.ToInt32(value), RegistryValueKind.DWord);
      }
    }
    public bool FirstStart {
      get {
        if (_commonKey == null) {
          return false;
        }
        object regValue = _commonKey.GetValue(FirstStartValueName);
        return Convert.ToBoolean(regValue);
      }

      set {
        if (_commonKey == null) {
          return;
        }
        _commonKey.SetValue(FirstStartValueName, Convert.ToInt32(value), RegistryValueKind.DWord);
      }
    }

    public bool PaneVisible {
      get {
        if (_hostRelatedKey == null) {
          return true;
        }

        object regValue = _hostRelatedKey.GetValue(PaneVisibilityValueName);
        // Unlike the other settings, visibility defaults to true when either the key or the value
        // is missing.
        return (regValue == null) ? true : Convert.ToBoolean(regValue);
      }

      set {
        if (_hostRelatedKey == null) {
          return;
        }
        _hostRelatedKey.SetValue(PaneVisibilityValueName, Convert.ToInt32(value), RegistryValueKind.DWord);
      }
    }    
  }
}
