/*
 * Pairs a key bag with its alias and friendly name, both empty by default.
 */
using System;

namespace App.Certificates {

internal sealed class KeyEntry {
	internal String Alias = CodecBase.EmptyString;
	internal String FriendlyName = CodecBase.EmptyString;
	internal KeyBag keyBag = null;
	public KeyEntry() {
	}
}

}
