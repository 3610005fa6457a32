/*
 * One keyboard-interactive prompt: its text and whether the answer may be echoed.
 */
namespace App.Certificates {
  // Not sealed: its public wrapper tests it for IDisposable and IDescriptiveProps.
  internal class KeyboardPrompt {
    private string prompt = "";
    private bool echo = false;

    public KeyboardPrompt() {
    }

    public KeyboardPrompt(string prompt, bool echo) {
      this.prompt = prompt;
      this.echo = echo;
    }

    public string GetPrompt() {
      return this.prompt;
    }

    public void SetPrompt(string value) {
      this.prompt = value;
    }

    public bool GetEcho() {
      return this.echo;
    }

    public void SetEcho(bool value) {
      this.echo = value;
    }

    public object Copy() {
      return new KeyboardPrompt(this.prompt, this.echo);
    }
  }
}
