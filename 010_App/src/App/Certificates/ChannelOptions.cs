/*
 * One configuration entry as ApplyConfigText passes it: "Name=Value" sets a value, a bare "Name"
 * asks for the current one. The name is matched without regard to case.
 */
using System;

namespace App.Certificates {
  internal sealed class ChannelOptions {
    private string name;
    private string value = null;

    /// <summary>
    /// The name is the text before the first '=', trimmed, and the value everything after it, so
    /// "Key=a=b" gives the value "a=b". Without '=' the entry is a query.
    /// </summary>
    public ChannelOptions(string text) {
      if (text == null) text = "";
      int index = text.IndexOf('=');
      if (index < 0) {
        this.name = text.Trim();
      } else {
        this.name = text.Substring(0, index).Trim();
        this.value = text.Substring(index + 1);
      }
    }

    public string kM() {
      return this.name;
    }

    public bool NameEquals(string other) {
      return string.Equals(this.name, other, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>True for a bare name, which asks for the current value.</summary>
    public bool IsQuery() {
      return this.value == null;
    }

    /// <summary>True when the entry sets a value, even an empty one.</summary>
    public bool HasValue() {
      return this.value != null;
    }

    public string GetValue() {
      return this.value == null ? "" : this.value;
    }

    /// <summary>"true" in any case, or a nonzero number, is true; anything else is false.</summary>
    public bool GetBoolValue() {
      string text = GetValue().Trim();
      long number;
      if (long.TryParse(text, out number)) return number != 0;
      return string.Equals(text, "true", StringComparison.OrdinalIgnoreCase);
    }

    public int GetIntValue() {
      return int.Parse(GetValue().Trim());
    }

    public long GetLongValue() {
      return long.Parse(GetValue().Trim());
    }
  }
}
