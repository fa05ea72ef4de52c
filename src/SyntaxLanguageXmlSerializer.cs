/*
 * Reads language definitions from XML into SyntaxLanguage objects, and writes a SyntaxLanguage
 * back out as XML together with the child languages it refers to. Loading starts at LoadLanguages
 * and walks the document through one Deserialize method per element kind. Each of these methods is
 * entered with the reader on its start tag and returns with the reader on that element's last
 * node, so the caller's next Read moves past it. Cross-references such as style, state and bracket
 * keys are stored as text on each object's deserialization data, and each language's Initialize
 * gets the whole collection only after every language has been read. Saving starts at SaveLanguage
 * and recurses through SerializeLanguage and SerializeLexicalPatternGroup, leaving out attributes
 * whose values the reader would restore by default.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Xml;
using QuaneniaSoftware.Drawing;
using QuaneniaSoftware.SyntaxEditor;

/// <summary>Provides methods for serializing and deserializing language definition files.</summary>
internal class SyntaxLanguageXmlSerializer
{
	/// <summary>Gets an attribute value that must be present and not empty.</summary>
	/// <param name="language">The language being loaded, if any.</param>
	/// <param name="reader">The reader positioned on the element.</param>
	/// <param name="elementName">The name of the element, used in the error message.</param>
	/// <param name="attributeName">The name of the attribute.</param>
	/// <returns>The attribute value.</returns>
	private string GetRequiredAttribute(SyntaxLanguage language, XmlTextReader reader, string elementName, string attributeName) {
		// A missing attribute (null) and an empty one are treated the same. ThrowException never
		// returns, so the return is reached only with a value of at least one character. The
		// trigger readers rely on this when they index the first character.
		string value = reader.GetAttribute(attributeName);
		if ((value == null) || (value.Length == 0))
			this.ThrowException(language, reader, StringDecoder.DecodeString("ᒷᓘᒉᒐ") + attributeName + StringDecoder.DecodeString("ᒐᒉᓊᓝᓝᓛᓒᓋᓞᓝᓎᒉᓠᓊᓜᒉᓜᓙᓎᓌᓒᓏᓒᓎᓍᒉᓏᓘᓛᒉᒐ") + elementName + StringDecoder.DecodeString("ᒐᒗ"));
		return value;
	}

	/// <summary>
	/// Builds an auto-replace trigger from the current element and appends it to language.Triggers
	/// before its children are read. The CharClass created here is passed to the trigger's
	/// constructor and is then filled by the character child elements, which receive that same
	/// instance.
	/// </summary>
	private void DeserializeAutoReplaceTrigger(SyntaxLanguage language, XmlTextReader reader) {
		string key = this.GetRequiredAttribute(language, reader, StringDecoder.DecodeString("ᒪᓞᓝᓘᒻᓎᓙᓕᓊᓌᓎᒽᓛᓒᓐᓐᓎᓛ"), StringDecoder.DecodeString("ᒴᓎᓢ"));
		CharClass characters = new CharClass();
		AutoReplaceTrigger trigger = new AutoReplaceTrigger(key, characters);
		// The deserialization data holds, as plain text, the valid-state keys gathered from the
		// child elements.
		trigger.SetDeserializationData(new AutoReplaceTriggerDeserializationData());

		// Set general object properties
		bool allowGlobalLookup = true;
		// The flag defaults to true. It stays true when the attribute is absent or holds text
		// bool.Parse rejects, because the parse failure is swallowed. SerializeLanguage writes
		// this attribute only when the flag is false, so the writer and this default agree.
		string innerText = reader.GetAttribute(StringDecoder.DecodeString("ᒪᓕᓕᓘᓠᒰᓕᓘᓋᓊᓕᒵᓘᓘᓔᓞᓙ"));
		if (innerText != null) {
			try {
				allowGlobalLookup = bool.Parse(innerText);
			}
			catch {}
		}
		trigger.AllowGlobalLookup = allowGlobalLookup;
		language.Triggers.Add(trigger);

		// Children
		if (!reader.IsEmptyElement) {
			// Depth is captured while the reader is on the start tag. After one Read, the loop
			// runs only while the reader stays deeper, that is, inside this element. Each child
			// handler returns with the reader on that child's last node, and the Read at the
			// bottom of the loop steps past it. An empty element has no end tag, so the whole
			// block is skipped.
			int depth = reader.Depth;
			reader.Read();
			while (!reader.EOF && reader.Depth > depth) {
				if (reader.NodeType == XmlNodeType.Element) {
					string name = reader.Name;
					// Element names are compared by exact, case-sensitive equality. Any element
					// other than the two accepted kinds raises an invalid-parent error, while
					// text, comment and whitespace nodes are passed over by the bottom Read.
					if (name == StringDecoder.DecodeString("ᒪᓞᓝᓘᒻᓎᓙᓕᓊᓌᓎᒽᓛᓒᓐᓐᓎᓛᒪᓌᓝᓒᓟᓊᓝᓘᓛᓜ"))
						this.DeserializeAutoReplaceTriggerCharacters(language, reader, characters);
					else if (name == StringDecoder.DecodeString("ᒪᓞᓝᓘᒻᓎᓙᓕᓊᓌᓎᒽᓛᓒᓐᓐᓎᓛᒿᓊᓕᓒᓍᒼᓝᓊᓝᓎᓜ"))
						this.DeserializeAutoReplaceTriggerValidStates(language, reader, trigger);
					else
						this.ThrowInvalidParentException(language, reader, StringDecoder.DecodeString("ᒪᓞᓝᓘᒻᓎᓙᓕᓊᓌᓎᒽᓛᓒᓐᓐᓎᓛ"));
				}
				// This Read is the loop's only advance, and it also moves off the end tag of a
				// child just handled. When it reaches this element's end tag, Depth equals the
				// captured depth, so the loop stops with the reader on that end tag.
				reader.Read();
			}
		}
	}

	private void DeserializeAutoReplaceTriggerCharacter(SyntaxLanguage language, XmlTextReader reader, CharClass characters) {
		// Only the first character of the attribute value is kept, so a value such as "ab" adds
		// just 'a'. GetRequiredAttribute guarantees at least one character, so the index is in
		// range.
		string character = this.GetRequiredAttribute(language, reader, StringDecoder.DecodeString("ᒪᓞᓝᓘᒻᓎᓙᓕᓊᓌᓎᒽᓛᓒᓐᓐᓎᓛᒪᓌᓝᓒᓟᓊᓝᓘᓛ"), StringDecoder.DecodeString("ᒬᓑᓊᓛᓊᓌᓝᓎᓛ"));
		characters.Add(character[0]);
		// The element may not contain child elements. Any text inside it is read past and ignored.
		if (!reader.IsEmptyElement) {
			int depth = reader.Depth;
			reader.Read();
			while (!reader.EOF && reader.Depth > depth) {
				if (reader.NodeType == XmlNodeType.Element)
					this.ThrowInvalidParentException(language, reader, StringDecoder.DecodeString("ᒪᓞᓝᓘᒻᓎᓙᓕᓊᓌᓎᒽᓛᓒᓐᓐᓎᓛᒪᓌᓝᓒᓟᓊᓝᓘᓛ"));
				reader.Read();
			}
		}
	}

	/// <summary>
	/// This is a container element: it only routes each accepted child to
	/// DeserializeAutoReplaceTriggerCharacter, which adds to the shared CharClass. An empty
	/// container adds nothing and is not an error.
	/// </summary>
	private void DeserializeAutoReplaceTriggerCharacters(SyntaxLanguage language, XmlTextReader reader, CharClass characters) {
		if (!reader.IsEmptyElement) {
			int depth = reader.Depth;
			reader.Read();
			while (!reader.EOF && reader.Depth > depth) {
				if (reader.NodeType == XmlNodeType.Element) {
					if (reader.Name == StringDecoder.DecodeString("ᒪᓞᓝᓘᒻᓎᓙᓕᓊᓌᓎᒽᓛᓒᓐᓐᓎᓛᒪᓌᓝᓒᓟᓊᓝᓘᓛ"))
						this.DeserializeAutoReplaceTriggerCharacter(language, reader, characters);
					else
						this.ThrowInvalidParentException(language, reader, StringDecoder.DecodeString("ᒪᓞᓝᓘᒻᓎᓙᓕᓊᓌᓎᒽᓛᓒᓐᓐᓎᓛᒪᓌᓝᓒᓟᓊᓝᓘᓛᓜ"));
				}
				reader.Read();
			}
		}
	}

	private void DeserializeAutoReplaceTriggerValidState(SyntaxLanguage language, XmlTextReader reader, AutoReplaceTrigger trigger) {
		string key = this.GetRequiredAttribute(language, reader, StringDecoder.DecodeString("ᒪᓞᓝᓘᒻᓎᓙᓕᓊᓌᓎᒽᓛᓒᓐᓐᓎᓛᒿᓊᓕᓒᓍᒼᓝᓊᓝᓎ"), StringDecoder.DecodeString("ᒼᓝᓊᓝᓎ"));
		// Only the key text is recorded; nothing here checks that a state with this key exists.
		// Duplicate keys are added as given.
		trigger.GetDeserializationData().ValidStateKeys.Add(key);
		if (!reader.IsEmptyElement) {
			int depth = reader.Depth;
			reader.Read();
			while (!reader.EOF && reader.Depth > depth) {
				if (reader.NodeType == XmlNodeType.Element)
					this.ThrowInvalidParentException(language, reader, StringDecoder.DecodeString("ᒪᓞᓝᓘᒻᓎᓙᓕᓊᓌᓎᒽᓛᓒᓐᓐᓎᓛᒿᓊᓕᓒᓍᒼᓝᓊᓝᓎ"));
				reader.Read();
			}
		}
	}

	/// <summary>
	/// Follows the same container pattern as the characters list, here routing each child to
	/// DeserializeAutoReplaceTriggerValidState.
	/// </summary>
	private void DeserializeAutoReplaceTriggerValidStates(SyntaxLanguage language, XmlTextReader reader, AutoReplaceTrigger trigger) {
		if (!reader.IsEmptyElement) {
			int depth = reader.Depth;
			reader.Read();
			while (!reader.EOF && reader.Depth > depth) {
				if (reader.NodeType == XmlNodeType.Element) {
					if (reader.Name == StringDecoder.DecodeString("ᒪᓞᓝᓘᒻᓎᓙᓕᓊᓌᓎᒽᓛᓒᓐᓐᓎᓛᒿᓊᓕᓒᓍᒼᓝᓊᓝᓎ"))
						this.DeserializeAutoReplaceTriggerValidState(language, reader, trigger);
					else
						this.ThrowInvalidParentException(language, reader, StringDecoder.DecodeString("ᒪᓞᓝᓘᒻᓎᓙᓕᓊᓌᓎᒽᓛᓒᓐᓐᓎᓛᒿᓊᓕᓒᓍᒼᓝᓊᓝᓎᓜ"));
				}
				reader.Read();
			}
		}
	}

	private void DeserializeChildState(SyntaxLanguage language, XmlTextReader reader, LexicalState lexicalState) {
		string key = this.GetRequiredAttribute(language, reader, StringDecoder.DecodeString("ᒬᓑᓒᓕᓍᒼᓝᓊᓝᓎ"), StringDecoder.DecodeString("ᒴᓎᓢ"));
		// The child state's key is recorded as text on the parent state's deserialization data.
		// Nothing is looked up here, so the child state may be defined anywhere in the language,
		// including after this point.
		lexicalState.GetDeserializationData().ChildStateKeys.Add(key);
		if (!reader.IsEmptyElement) {
			int depth = reader.Depth;
			reader.Read();
			while (!reader.EOF && reader.Depth > depth) {
				if (reader.NodeType == XmlNodeType.Element)
					this.ThrowInvalidParentException(language, reader, StringDecoder.DecodeString("ᒬᓑᓒᓕᓍᒼᓝᓊᓝᓎ"));
				reader.Read();
			}
		}
	}

	/// <summary>
	/// Routes each accepted child element to DeserializeChildState; anything else is an
	/// invalid-parent error.
	/// </summary>
	private void DeserializeChildStates(SyntaxLanguage language, XmlTextReader reader, LexicalState lexicalState) {
		if (!reader.IsEmptyElement) {
			int depth = reader.Depth;
			reader.Read();
			while (!reader.EOF && reader.Depth > depth) {
				if (reader.NodeType == XmlNodeType.Element) {
					if (reader.Name == StringDecoder.DecodeString("ᒬᓑᓒᓕᓍᒼᓝᓊᓝᓎ"))
						this.DeserializeChildState(language, reader, lexicalState);
					else
						this.ThrowInvalidParentException(language, reader, StringDecoder.DecodeString("ᒬᓑᓒᓕᓍᒼᓝᓊᓝᓎᓜ"));
				}
				reader.Read();
			}
		}
	}

	private void DeserializeExampleText(SyntaxLanguage language, XmlTextReader reader) {
		// exampleText stays null when the element is empty or has no text, and
		// language.ExampleText is then left unchanged. Otherwise leading and trailing whitespace,
		// such as line breaks around a CDATA block, is trimmed before the text is stored.
		string exampleText = null;
		if (!reader.IsEmptyElement) {
			int depth = reader.Depth;
			reader.Read();
			while (!reader.EOF && reader.Depth > depth) {
				switch (reader.NodeType) {
					case XmlNodeType.CDATA:
						// Both text forms are accepted. If several text nodes appear, only the
						// last one is kept. ReadString leaves the reader on the node after the
						// text, which the loop then checks without reading on.
						exampleText = reader.ReadString();
						continue;
					case XmlNodeType.Element:
						// A nested element is rejected. ThrowInvalidParentException never returns,
						// so the break after it is not reached.
						this.ThrowInvalidParentException(language, reader, StringDecoder.DecodeString("ᒮᓡᓊᓖᓙᓕᓎᒽᓎᓡᓝ"));
						break;
					case XmlNodeType.Text:
						exampleText = reader.ReadString();
						continue;
				}
				reader.Read();
			}
		}

		// Set language example text
		if (exampleText != null)
			language.ExampleText = exampleText.Trim();
	}

	private void DeserializeExplicitPattern(SyntaxLanguage language, XmlTextReader reader, LexicalPatternGroup group) {
		// Each such child contributes exactly one pattern, taken from its required attribute and
		// appended to the group in document order.
		string pattern = this.GetRequiredAttribute(language, reader, StringDecoder.DecodeString("ᒮᓡᓙᓕᓒᓌᓒᓝᒹᓊᓝᓝᓎᓛᓗ"), StringDecoder.DecodeString("ᒿᓊᓕᓞᓎ"));
		LexicalPattern lexicalPattern = new LexicalPattern(pattern);
		group.Add(lexicalPattern);
		if (!reader.IsEmptyElement) {
			int depth = reader.Depth;
			reader.Read();
			while (!reader.EOF && reader.Depth > depth) {
				if (reader.NodeType == XmlNodeType.Element)
					this.ThrowInvalidParentException(language, reader, StringDecoder.DecodeString("ᒮᓡᓙᓕᓒᓌᓒᓝᒹᓊᓝᓝᓎᓛᓗ"));
				reader.Read();
			}
		}
	}

	/// <summary>
	/// Builds an explicit pattern group and returns it without adding it anywhere. The caller
	/// decides whether it goes into a state's groups, a scope's start or end slot, or a state
	/// transition. All attributes are read first, while the reader is still on the start tag,
	/// because GetAttribute reads the current element; the children are read afterwards.
	/// </summary>
	private LexicalPatternGroup DeserializeExplicitPatternGroup(SyntaxLanguage language, XmlTextReader reader) {
		string tokenKey = this.GetRequiredAttribute(language, reader, StringDecoder.DecodeString("ᒮᓡᓙᓕᓒᓌᓒᓝᒹᓊᓝᓝᓎᓛᓗᒰᓛᓘᓞᓙ"), StringDecoder.DecodeString("ᒽᓘᓔᓎᓗᒴᓎᓢ"));
		string lookAheadPattern = reader.GetAttribute(StringDecoder.DecodeString("ᒵᓘᓘᓔᒪᓑᓎᓊᓍ"));
		LexicalPatternGroup group = new LexicalPatternGroup(LexicalPatternType.Explicit, tokenKey, null, null, lookAheadPattern);
		// The scope type, style key and bracket keys are kept as raw text on this deserialization
		// data. DeserializeLexicalScope reads the scope type back to decide where to place the
		// group.
		group.SetDeserializationData(new LexicalPatternGroupDeserializationData());
		group.LookBehindPattern = reader.GetAttribute(StringDecoder.DecodeString("ᒵᓘᓘᓔᒫᓎᓑᓒᓗᓍ"));

		string innerText = reader.GetAttribute(StringDecoder.DecodeString("ᒽᓢᓙᓎ"));
		if (innerText != null)
			group.GetDeserializationData().ScopeType = innerText;
		innerText = reader.GetAttribute(StringDecoder.DecodeString("ᒴᓎᓢ"));
		if (innerText != null)
			group.Key = innerText;
		innerText = reader.GetAttribute(StringDecoder.DecodeString("ᒽᓘᓔᓎᓗᒲᒭ"));
		// An explicit numeric token ID takes precedence over reflection. The text is trimmed
		// before parsing, so " 42 " gives 42. Text that is not a valid Int32, including a number
		// outside its range, is reported as an error, unlike the bool attributes, whose bad values
		// are ignored.
		if (innerText != null) {
			try {
				group.TokenID = Int32.Parse(innerText.Trim());
			}
			catch {
				this.ThrowException(language, reader, String.Format(StringDecoder.DecodeString("ᒽᓑᓎᒉᓎᓡᓙᓕᓒᓌᓒᓝᒉᓙᓊᓝᓝᓎᓛᓗᒉᓐᓛᓘᓞᓙᒉᓏᓘᓛᒉᓝᓘᓔᓎᓗᒉᒐᓤᒙᓦᒐᒉᓌᓘᓗᓝᓊᓒᓗᓜᒉᓊᒉᓝᓘᓔᓎᓗᒉᒲᒭᒉᒐᓤᒚᓦᒐᒉᓝᓑᓊᓝᒉᓒᓜᒉᓗᓘᓝᒉᓊᒉᓟᓊᓕᓒᓍᒉᓒᓗᓝᓎᓐᓎᓛᒉᓗᓞᓖᓋᓎᓛᒗ"), tokenKey, innerText));
			}
		}
		else if (language.TokenIDType != null) {
			// Without an explicit ID, the ID is looked up by reflection on language.TokenIDType,
			// which DeserializeLanguage set from the language element. Only static fields qualify,
			// and only when they are enum values or int literal constants. The first qualifying
			// field whose name matches wins and ends the search.
			foreach (FieldInfo fieldInfo in language.TokenIDType.GetFields()) {
				if (fieldInfo.IsStatic) {
					if ((fieldInfo.FieldType.IsEnum) || ((fieldInfo.IsLiteral) && (fieldInfo.FieldType == typeof(int)))) {
						// A field matches when its name equals the token key. It also matches when
						// the key is longer than five characters, ends with the fixed suffix, and
						// the field name equals the key without its last five characters. For an
						// eleven-character key ending in the suffix, the field name is compared
						// with the first six characters.
						if ((fieldInfo.Name == tokenKey) || 
							((tokenKey.Length > 5) && (tokenKey.EndsWith(StringDecoder.DecodeString("ᒽᓘᓔᓎᓗ"))) && (fieldInfo.Name == tokenKey.Substring(0, tokenKey.Length - 5)))) {
							group.TokenID = (int)fieldInfo.GetValue(null);
							break;
						}
					}
				}
			}
			// A resolved value of zero is handled like no match and raises an error. When
			// TokenIDType is null and no numeric ID is given, TokenID keeps the group's initial
			// value and no error is raised.
			if (group.TokenID == 0)
				this.ThrowException(language, reader, String.Format(StringDecoder.DecodeString("ᒽᓑᓎᒉᓕᓊᓗᓐᓞᓊᓐᓎᒉᒐᓤᒙᓦᒐᒉᓑᓊᓜᒉᓊᒉᒽᓘᓔᓎᓗᒲᒭᒽᓢᓙᓎᒷᓊᓖᓎᒉᓑᓘᓠᓎᓟᓎᓛᒉᓝᓑᓎᒉᓎᓡᓙᓕᓒᓌᓒᓝᒉᓙᓊᓝᓝᓎᓛᓗᒉᓐᓛᓘᓞᓙᒉᓏᓘᓛᒉᓝᓘᓔᓎᓗᒉᒐᓤᒚᓦᒐᒉᓌᓘᓞᓕᓍᒉᓗᓘᓝᒉᓏᓒᓗᓍᒉᓊᓗᒉᓒᓗᓝᓎᓐᓎᓛᒉᓌᓘᓗᓜᓝᓊᓗᓝᒉᓘᓗᒉᓝᓑᓎᒉᒐᓤᒛᓦᒐᒉᓌᓕᓊᓜᓜᒉᓠᓒᓝᓑᒉᓝᓑᓎᒉᓗᓊᓖᓎᒉᒐᓤᒚᓦᒐᒗ"), language.Key, tokenKey, language.TokenIDType.FullName));
		}

		// Set highlighting style information
		innerText = reader.GetAttribute(StringDecoder.DecodeString("ᒼᓝᓢᓕᓎ"));
		if (innerText != null)
			group.GetDeserializationData().StyleKey = innerText;

		// Set general object properties
		innerText = reader.GetAttribute(StringDecoder.DecodeString("ᒬᓊᓜᓎᒼᓎᓗᓜᓒᓝᓒᓟᓒᓝᓢ"));
		// The text must be something Enum.Parse accepts for CaseSensitivity: a member name matched
		// case-sensitively, or a numeric string. Anything else is silently ignored, and the group
		// keeps the value it was constructed with.
		if (innerText != null) {
			try {
				group.CaseSensitivity = (CaseSensitivity)Enum.Parse(typeof(CaseSensitivity), innerText);
			}
			catch {}
		}
		// The bool flags follow the same rule: bool.Parse accepts "true" or "false" in any letter
		// case, and any other text leaves the property unchanged.
		innerText = reader.GetAttribute(StringDecoder.DecodeString("ᒲᓜᒬᓘᓗᓝᓎᓗᓝᒭᓒᓟᓒᓍᓎᓛ"));
		if (innerText != null) {
			try {
				group.IsContentDivider = bool.Parse(innerText);
			}
			catch {}
		}
		innerText = reader.GetAttribute(StringDecoder.DecodeString("ᒲᓜᓀᓑᓒᓝᓎᓜᓙᓊᓌᓎ"));
		if (innerText != null) {
			try {
				group.IsWhitespace = bool.Parse(innerText);
			}
			catch {}
		}
		// Bracket keys are only stored as text here. SerializeLanguage writes them back from
		// StartBracket.Key and EndBracket.Key.
		innerText = reader.GetAttribute(StringDecoder.DecodeString("ᒼᓝᓊᓛᓝᒫᓛᓊᓌᓔᓎᓝ"));
		if (innerText != null)
			group.GetDeserializationData().StartBracketKey = innerText;
		innerText = reader.GetAttribute(StringDecoder.DecodeString("ᒮᓗᓍᒫᓛᓊᓌᓔᓎᓝ"));
		if (innerText != null)
			group.GetDeserializationData().EndBracketKey = innerText;
		// patternValue is a shorthand for a group with one pattern. It is applied only after the
		// children are read, and only if no child added a pattern, so child patterns take
		// precedence and the attribute is then ignored. SerializeLexicalPatternGroup writes this
		// attribute exactly when a group has one pattern.
		string patternValue = reader.GetAttribute(StringDecoder.DecodeString("ᒹᓊᓝᓝᓎᓛᓗᒿᓊᓕᓞᓎ"));

		// Children
		if (!reader.IsEmptyElement) {
			int depth = reader.Depth;
			reader.Read();
			while (!reader.EOF && reader.Depth > depth) {
				if (reader.NodeType == XmlNodeType.Element) {
					string name = reader.Name;
					// Single-pattern elements and whitespace-separated pattern lists may be mixed.
					// Their patterns are appended in document order.
					if (name == StringDecoder.DecodeString("ᒮᓡᓙᓕᓒᓌᓒᓝᒹᓊᓝᓝᓎᓛᓗ"))
						this.DeserializeExplicitPattern(language, reader, group);
					else if (name == StringDecoder.DecodeString("ᒮᓡᓙᓕᓒᓌᓒᓝᒹᓊᓝᓝᓎᓛᓗᓜ"))
						this.DeserializeExplicitPatterns(language, reader, group);
					else
						this.ThrowInvalidParentException(language, reader, StringDecoder.DecodeString("ᒮᓡᓙᓕᓒᓌᓒᓝᒹᓊᓝᓝᓎᓛᓗᒰᓛᓘᓞᓙ"));
				}
				reader.Read();
			}
		}
		if ((patternValue != null) && (group.Count == 0))
			group.Add(new LexicalPattern(patternValue));
		return group;
	}

	/// <summary>
	/// This reader works on text content, so it cannot begin with the usual Read followed by a
	/// loop. ReadString consumes the text first, and the depth loop then only checks what follows.
	/// </summary>
	private void DeserializeExplicitPatterns(SyntaxLanguage language, XmlTextReader reader, LexicalPatternGroup group) {
		string pattern = String.Empty;
		// ReadString moves the reader forward, to the end tag or to a child element, so the
		// element's own depth and emptiness are taken first.
		bool isEmptyElement = reader.IsEmptyElement;
		int depth = reader.Depth;
		// On an empty element ReadString returns an empty string, so no patterns are added.
		string innerText = reader.ReadString();

		// Split the inner text into patterns at whitespace
		for (int i = 0; i < innerText.Length; i++) {
			char ch = innerText[i];
			switch (ch) {
				case '\t':
				case '\n':
				case '\r':
				case ' ':
					if (pattern.Length > 0)
						group.Add(new LexicalPattern(pattern));
					pattern = String.Empty;
					break;
				default:
					pattern += ch;
					break;
			}
		}

		// Check if a pattern is defined
		if (pattern.Length > 0)
			group.Add(new LexicalPattern(pattern));

		// isEmptyElement and depth were taken before ReadString moved the reader. The reader may
		// now be on a child element, which is rejected, or on the end tag, where Depth equals
		// depth and the loop does not run. No initial Read is done, because ReadString has already
		// advanced the reader.
		if (!isEmptyElement) {
			while (!reader.EOF && reader.Depth > depth) {
				if (reader.NodeType == XmlNodeType.Element)
					this.ThrowInvalidParentException(language, reader, StringDecoder.DecodeString("ᒮᓡᓙᓕᓒᓌᓒᓝᒹᓊᓝᓝᓎᓛᓗᓜ"));
				reader.Read();
			}
		}
	}

	/// <summary>
	/// Reads the whole document from the reader's current position. Each top-level element is
	/// either a single language or a container of languages, and both add to the same collection. A
	/// single-language element is refused once the collection already holds a language, so it is
	/// accepted only before any other language.
	/// </summary>
	private SyntaxLanguageCollection Deserialize(XmlTextReader reader, string path) {
		SyntaxLanguageCollection languageCollection = new SyntaxLanguageCollection();
		// The loop reads before it inspects each node. At end of file the last Read returns false,
		// the node type is no longer Element, and the loop exits.
		while (!reader.EOF) {
			reader.Read();
			if (reader.NodeType == XmlNodeType.Element) {
				string name = reader.Name;
				if (name == StringDecoder.DecodeString("ᒼᓢᓗᓝᓊᓡᒵᓊᓗᓐᓞᓊᓐᓎ")) {
					if (languageCollection.Count > 0)
						this.ThrowException(null, reader, StringDecoder.DecodeString("ᒸᓗᓕᓢᒉᓘᓗᓎᒉᒐᒼᓢᓗᓝᓊᓡᒵᓊᓗᓐᓞᓊᓐᓎᒐᒉᓍᓎᓏᓒᓗᓒᓝᓒᓘᓗᒉᓒᓜᒉᓙᓎᓛᓖᓒᓝᓝᓎᓍᒉᓙᓎᓛᒉᓏᓒᓕᓎᒗ"));
					languageCollection.AddLanguage(this.DeserializeLanguage(reader, path));
				}
				else if (name == StringDecoder.DecodeString("ᒼᓢᓗᓝᓊᓡᒵᓊᓗᓐᓞᓊᓐᓎᓜ"))
					this.DeserializeLanguages(languageCollection, reader, path);
				else
					this.ThrowInvalidParentException(null, reader, StringDecoder.DecodeString("ᓤᓛᓘᓘᓝᓦ"));
			}
		}
		// An input with no language at all is an error. No language is passed, so the message uses
		// the fixed placeholder key and source.
		if (languageCollection.Count == 0)
			this.ThrowException(null, reader, StringDecoder.DecodeString("ᒷᓘᒉᒐᒼᓢᓗᓝᓊᓡᒵᓊᓗᓐᓞᓊᓐᓎᒐᒉᓠᓊᓜᒉᓏᓘᓞᓗᓍᒉᓒᓗᒉᓝᓑᓎᒉᓕᓊᓗᓐᓞᓊᓐᓎᒉᓏᓒᓕᓎᒗ"));
		// Initialization runs only after every language has been read, so each Initialize call
		// receives the full collection, including languages that appear later in the file.
		// Languages are initialized from the last index to the first.
		for (int i = languageCollection.Count - 1; i >= 0; i--)
			languageCollection[i].Initialize(languageCollection);
		return languageCollection;
	}

	private void DeserializeKeyPressTrigger(SyntaxLanguage language, XmlTextReader reader) {
		// Unlike the auto-replace trigger, every attribute is read before construction, because
		// the key, the read-only flag and the character are all constructor arguments.
		string key = this.GetRequiredAttribute(language, reader, StringDecoder.DecodeString("ᒴᓎᓢᒹᓛᓎᓜᓜᒽᓛᓒᓐᓐᓎᓛ"), StringDecoder.DecodeString("ᒴᓎᓢ"));

		// Set general object properties
		bool allowInReadOnlyMode = false;
		// allowInReadOnlyMode stays false when the attribute is missing or cannot be parsed.
		// SerializeLanguage writes it only when it is true.
		string innerText = reader.GetAttribute(StringDecoder.DecodeString("ᒪᓕᓕᓘᓠᒲᓗᒻᓎᓊᓍᒸᓗᓕᓢᒶᓘᓍᓎ"));
		if (innerText != null) {
			try {
				allowInReadOnlyMode = bool.Parse(innerText);
			}
			catch {}
		}
		// Only the first character of the required attribute is used; a value of "ab" gives 'a'.
		char character = this.GetRequiredAttribute(language, reader, StringDecoder.DecodeString("ᒴᓎᓢᒹᓛᓎᓜᓜᒽᓛᓒᓐᓐᓎᓛ"), StringDecoder.DecodeString("ᒬᓑᓊᓛᓊᓌᓝᓎᓛ"))[0];
		KeyPressTrigger trigger = new KeyPressTrigger(key, allowInReadOnlyMode, character);
		trigger.SetDeserializationData(new KeyPressTriggerDeserializationData());
		language.Triggers.Add(trigger);

		// Children
		if (!reader.IsEmptyElement) {
			int depth = reader.Depth;
			reader.Read();
			while (!reader.EOF && reader.Depth > depth) {
				if (reader.NodeType == XmlNodeType.Element) {
					// The only accepted child is the valid-states container; this trigger kind has
					// no characters list.
					if (reader.Name == StringDecoder.DecodeString("ᒴᓎᓢᒹᓛᓎᓜᓜᒽᓛᓒᓐᓐᓎᓛᒿᓊᓕᓒᓍᒼᓝᓊᓝᓎᓜ"))
						this.DeserializeKeyPressTriggerValidStates(language, reader, trigger);
					else
						this.ThrowInvalidParentException(language, reader, StringDecoder.DecodeString("ᒴᓎᓢᒹᓛᓎᓜᓜᒽᓛᓒᓐᓐᓎᓛ"));
				}
				reader.Read();
			}
		}
	}

	private void DeserializeKeyPressTriggerValidState(SyntaxLanguage language, XmlTextReader reader, KeyPressTrigger trigger) {
		// Records one valid-state key as text on the trigger's deserialization data, as the
		// auto-replace variant does.
		string key = this.GetRequiredAttribute(language, reader, StringDecoder.DecodeString("ᒴᓎᓢᒹᓛᓎᓜᓜᒽᓛᓒᓐᓐᓎᓛᒿᓊᓕᓒᓍᒼᓝᓊᓝᓎ"), StringDecoder.DecodeString("ᒼᓝᓊᓝᓎ"));
		trigger.GetDeserializationData().ValidStateKeys.Add(key);
		if (!reader.IsEmptyElement) {
			int depth = reader.Depth;
			reader.Read();
			while (!reader.EOF && reader.Depth > depth) {
				if (reader.NodeType == XmlNodeType.Element)
					this.ThrowInvalidParentException(language, reader, StringDecoder.DecodeString("ᒴᓎᓢᒹᓛᓎᓜᓜᒽᓛᓒᓐᓐᓎᓛᒿᓊᓕᓒᓍᒼᓝᓊᓝᓎ"));
				reader.Read();
			}
		}
	}

	private void DeserializeKeyPressTriggerValidStates(SyntaxLanguage language, XmlTextReader reader, KeyPressTrigger trigger) {
		if (!reader.IsEmptyElement) {
			int depth = reader.Depth;
			reader.Read();
			while (!reader.EOF && reader.Depth > depth) {
				if (reader.NodeType == XmlNodeType.Element) {
					if (reader.Name == StringDecoder.DecodeString("ᒴᓎᓢᒹᓛᓎᓜᓜᒽᓛᓒᓐᓐᓎᓛᒿᓊᓕᓒᓍᒼᓝᓊᓝᓎ"))
						this.DeserializeKeyPressTriggerValidState(language, reader, trigger);
					else
						this.ThrowInvalidParentException(language, reader, StringDecoder.DecodeString("ᒴᓎᓢᒹᓛᓎᓜᓜᒽᓛᓒᓐᓐᓎᓛᒿᓊᓕᓒᓍᒼᓝᓊᓝᓎᓜ"));
				}
				reader.Read();
			}
		}
	}

	private void DeserializeLexicalMacro(SyntaxLanguage language, XmlTextReader reader) {
		// Both the key and the pattern are required and must be non-empty. The macro is added to
		// language.LexicalMacros once both are read, and nothing here checks for duplicate keys.
		string key = this.GetRequiredAttribute(language, reader, StringDecoder.DecodeString("ᒶᓊᓌᓛᓘ"), StringDecoder.DecodeString("ᒴᓎᓢ"));
		string pattern = this.GetRequiredAttribute(language, reader, StringDecoder.DecodeString("ᒶᓊᓌᓛᓘ"), StringDecoder.DecodeString("ᒿᓊᓕᓞᓎ"));
		LexicalMacro lexicalMacro = new LexicalMacro(key, pattern);
		language.LexicalMacros.Add(lexicalMacro);
		if (!reader.IsEmptyElement) {
			int depth = reader.Depth;
			reader.Read();
			while (!reader.EOF && reader.Depth > depth) {
				if (reader.NodeType == XmlNodeType.Element)
					this.ThrowInvalidParentException(language, reader, StringDecoder.DecodeString("ᒶᓊᓌᓛᓘ"));
				reader.Read();
			}
		}
	}

	private void DeserializeLexicalMacros(SyntaxLanguage language, XmlTextReader reader) {
		if (!reader.IsEmptyElement) {
			int depth = reader.Depth;
			reader.Read();
			while (!reader.EOF && reader.Depth > depth) {
				if (reader.NodeType == XmlNodeType.Element) {
					if (reader.Name == StringDecoder.DecodeString("ᒶᓊᓌᓛᓘ"))
						this.DeserializeLexicalMacro(language, reader);
					else
						this.ThrowInvalidParentException(language, reader, StringDecoder.DecodeString("ᒶᓊᓌᓛᓘᓜ"));
				}
				reader.Read();
			}
		}
	}

	/// <summary>
	/// Groups are appended to lexicalState.LexicalPatternGroups in document order, with explicit
	/// and regex kinds mixed. The scope-type text the group readers store is not used here; only
	/// DeserializeLexicalScope acts on it.
	/// </summary>
	private void DeserializePatternGroups(SyntaxLanguage language, XmlTextReader reader, LexicalState lexicalState) {
		if (!reader.IsEmptyElement) {
			int depth = reader.Depth;
			reader.Read();
			while (!reader.EOF && reader.Depth > depth) {
				if (reader.NodeType == XmlNodeType.Element) {
					string name = reader.Name;
					if (name == StringDecoder.DecodeString("ᒮᓡᓙᓕᓒᓌᓒᓝᒹᓊᓝᓝᓎᓛᓗᒰᓛᓘᓞᓙ"))
						lexicalState.LexicalPatternGroups.Add(this.DeserializeExplicitPatternGroup(language, reader));
					else if (name == StringDecoder.DecodeString("ᒻᓎᓐᓎᓡᒹᓊᓝᓝᓎᓛᓗᒰᓛᓘᓞᓙ"))
						lexicalState.LexicalPatternGroups.Add(this.DeserializeRegexPatternGroup(language, reader));
					else
						this.ThrowInvalidParentException(language, reader, StringDecoder.DecodeString("ᒹᓊᓝᓝᓎᓛᓗᒰᓛᓘᓞᓙᓜ"));
				}
				reader.Read();
			}
		}
	}

	private void DeserializeProperty(SyntaxLanguage language, XmlTextReader reader) {
		// The key and the value are both required, so an empty value is rejected as well.
		string key = this.GetRequiredAttribute(language, reader, StringDecoder.DecodeString("ᒹᓛᓘᓙᓎᓛᓝᓢ"), StringDecoder.DecodeString("ᒴᓎᓢ"));
		string value = this.GetRequiredAttribute(language, reader, StringDecoder.DecodeString("ᒹᓛᓘᓙᓎᓛᓝᓢ"), StringDecoder.DecodeString("ᒿᓊᓕᓞᓎ"));
		language.Properties.Add(new SyntaxLanguageProperty(key, value));
		if (!reader.IsEmptyElement) {
			int depth = reader.Depth;
			reader.Read();
			while (!reader.EOF && reader.Depth > depth) {
				if (reader.NodeType == XmlNodeType.Element)
					this.ThrowInvalidParentException(language, reader, StringDecoder.DecodeString("ᒹᓛᓘᓙᓎᓛᓝᓢ"));
				reader.Read();
			}
		}
	}

	private void DeserializeProperties(SyntaxLanguage language, XmlTextReader reader) {
		if (!reader.IsEmptyElement) {
			int depth = reader.Depth;
			reader.Read();
			while (!reader.EOF && reader.Depth > depth) {
				if (reader.NodeType == XmlNodeType.Element) {
					if (reader.Name == StringDecoder.DecodeString("ᒹᓛᓘᓙᓎᓛᓝᓢ"))
						this.DeserializeProperty(language, reader);
					else
						this.ThrowInvalidParentException(language, reader, StringDecoder.DecodeString("ᒹᓛᓘᓙᓎᓛᓝᓒᓎᓜ"));
				}
				reader.Read();
			}
		}
	}

	private void DeserializeRegexPattern(SyntaxLanguage language, XmlTextReader reader, LexicalPatternGroup group) {
		// Each child adds one regex pattern, taken verbatim from its required attribute.
		string pattern = this.GetRequiredAttribute(language, reader, StringDecoder.DecodeString("ᒻᓎᓐᓎᓡᒹᓊᓝᓝᓎᓛᓗ"), StringDecoder.DecodeString("ᒿᓊᓕᓞᓎ"));
		LexicalPattern lexicalPattern = new LexicalPattern(pattern);
		group.Add(lexicalPattern);
		if (!reader.IsEmptyElement) {
			int depth = reader.Depth;
			reader.Read();
			while (!reader.EOF && reader.Depth > depth) {
				if (reader.NodeType == XmlNodeType.Element)
					this.ThrowInvalidParentException(language, reader, StringDecoder.DecodeString("ᒻᓎᓐᓎᓡᒹᓊᓝᓝᓎᓛᓗ"));
				reader.Read();
			}
		}
	}

	/// <summary>
	/// Works like DeserializeExplicitPatternGroup but with LexicalPatternType.Regex. It differs in
	/// two ways: one case-sensitivity value is rejected outright, and the only accepted children
	/// are single regex pattern elements, with no whitespace-separated list form.
	/// </summary>
	private LexicalPatternGroup DeserializeRegexPatternGroup(SyntaxLanguage language, XmlTextReader reader) {
		string tokenKey = this.GetRequiredAttribute(language, reader, StringDecoder.DecodeString("ᒻᓎᓐᓎᓡᒹᓊᓝᓝᓎᓛᓗᒰᓛᓘᓞᓙ"), StringDecoder.DecodeString("ᒽᓘᓔᓎᓗᒴᓎᓢ"));
		string lookAheadPattern = reader.GetAttribute(StringDecoder.DecodeString("ᒵᓘᓘᓔᒪᓑᓎᓊᓍ"));
		LexicalPatternGroup group = new LexicalPatternGroup(LexicalPatternType.Regex, tokenKey, null, null, lookAheadPattern);
		group.SetDeserializationData(new LexicalPatternGroupDeserializationData());
		group.LookBehindPattern = reader.GetAttribute(StringDecoder.DecodeString("ᒵᓘᓘᓔᒫᓎᓑᓒᓗᓍ"));

		string innerText = reader.GetAttribute(StringDecoder.DecodeString("ᒽᓢᓙᓎ"));
		if (innerText != null)
			group.GetDeserializationData().ScopeType = innerText;
		innerText = reader.GetAttribute(StringDecoder.DecodeString("ᒴᓎᓢ"));
		if (innerText != null)
			group.Key = innerText;
		innerText = reader.GetAttribute(StringDecoder.DecodeString("ᒽᓘᓔᓎᓗᒲᒭ"));
		if (innerText != null) {
			try {
				group.TokenID = Int32.Parse(innerText.Trim());
			}
			catch {
				this.ThrowException(language, reader, String.Format(StringDecoder.DecodeString("ᒽᓑᓎᒉᓛᓎᓐᓎᓡᒉᓙᓊᓝᓝᓎᓛᓗᒉᓐᓛᓘᓞᓙᒉᓏᓘᓛᒉᓝᓘᓔᓎᓗᒉᒐᓤᒙᓦᒐᒉᓌᓘᓗᓝᓊᓒᓗᓜᒉᓊᒉᓝᓘᓔᓎᓗᒉᒲᒭᒉᒐᓤᒚᓦᒐᒉᓝᓑᓊᓝᒉᓒᓜᒉᓗᓘᓝᒉᓊᒉᓟᓊᓕᓒᓍᒉᓒᓗᓝᓎᓐᓎᓛᒉᓗᓞᓖᓋᓎᓛᒗ"), tokenKey, innerText));
			}
		}
		else if (language.TokenIDType != null) {
			foreach (FieldInfo fieldInfo in language.TokenIDType.GetFields()) {
				if (fieldInfo.IsStatic) {
					if ((fieldInfo.FieldType.IsEnum) || ((fieldInfo.IsLiteral) && (fieldInfo.FieldType == typeof(int)))) {
						if ((fieldInfo.Name == tokenKey) || 
							((tokenKey.Length > 5) && (tokenKey.EndsWith(StringDecoder.DecodeString("ᒽᓘᓔᓎᓗ"))) && (fieldInfo.Name == tokenKey.Substring(0, tokenKey.Length - 5)))) {
							group.TokenID = (int)fieldInfo.GetValue(null);
							break;
						}
					}
				}
			}
			if (group.TokenID == 0)
				this.ThrowException(language, reader, String.Format(StringDecoder.DecodeString("ᒽᓑᓎᒉᓕᓊᓗᓐᓞᓊᓐᓎᒉᒐᓤᒙᓦᒐᒉᓑᓊᓜᒉᓊᒉᒽᓘᓔᓎᓗᒲᒭᒽᓢᓙᓎᒷᓊᓖᓎᒉᓑᓘᓠᓎᓟᓎᓛᒉᓝᓑᓎᒉᓛᓎᓐᓎᓡᒉᓙᓊᓝᓝᓎᓛᓗᒉᓐᓛᓘᓞᓙᒉᓏᓘᓛᒉᓝᓘᓔᓎᓗᒉᒐᓤᒚᓦᒐᒉᓌᓘᓞᓕᓍᒉᓗᓘᓝᒉᓏᓒᓗᓍᒉᓊᓗᒉᓒᓗᓝᓎᓐᓎᓛᒉᓌᓘᓗᓜᓝᓊᓗᓝᒉᓘᓗᒉᓝᓑᓎᒉᒐᓤᒛᓦᒐᒉᓌᓕᓊᓜᓜᒉᓠᓒᓝᓑᒉᓝᓑᓎᒉᓗᓊᓖᓎᒉᒐᓤᒚᓦᒐᒗ"), language.Key, tokenKey, language.TokenIDType.FullName));
		}

		// Set highlighting style information
		innerText = reader.GetAttribute(StringDecoder.DecodeString("ᒼᓝᓢᓕᓎ"));
		if (innerText != null)
			group.GetDeserializationData().StyleKey = innerText;

		// Set general object properties
		innerText = reader.GetAttribute(StringDecoder.DecodeString("ᒬᓊᓜᓎᒼᓎᓗᓜᓒᓝᓒᓟᓒᓝᓢ"));
		if (innerText != null) {
			// String.Compare is called with ignoreCase true, so this value is refused in any
			// letter case before Enum.Parse is tried. Other invalid values are silently skipped,
			// but this one raises an error.
			if (String.Compare(innerText, StringDecoder.DecodeString("ᒪᓞᓝᓘᒬᓘᓛᓛᓎᓌᓝ"), true) == 0)
				this.ThrowException(language, reader, StringDecoder.DecodeString("ᒪᒉᒬᓊᓜᓎᒼᓎᓗᓜᓒᓝᓒᓟᓒᓝᓢᒉᓜᓎᓝᓝᓒᓗᓐᒉᓘᓏᒉᒐᒪᓞᓝᓘᒬᓘᓛᓛᓎᓌᓝᒐᒉᓒᓜᒉᓗᓘᓝᒉᓙᓎᓛᓖᓒᓝᓝᓎᓍᒉᓘᓗᒉᓛᓎᓐᓎᓡᒉᓕᓎᓡᓒᓌᓊᓕᒉᓙᓊᓝᓝᓎᓛᓗᒉᓐᓛᓘᓞᓙᓜᒗ"));
			try {
				group.CaseSensitivity = (CaseSensitivity)Enum.Parse(typeof(CaseSensitivity), innerText);
			}
			catch {}
		}
		innerText = reader.GetAttribute(StringDecoder.DecodeString("ᒲᓜᒬᓘᓗᓝᓎᓗᓝᒭᓒᓟᓒᓍᓎᓛ"));
		if (innerText != null) {
			try {
				group.IsContentDivider = bool.Parse(innerText);
			}
			catch {}
		}
		innerText = reader.GetAttribute(StringDecoder.DecodeString("ᒲᓜᓀᓑᓒᓝᓎᓜᓙᓊᓌᓎ"));
		if (innerText != null) {
			try {
				group.IsWhitespace = bool.Parse(innerText);
			}
			catch {}
		}
		innerText = reader.GetAttribute(StringDecoder.DecodeString("ᒼᓝᓊᓛᓝᒫᓛᓊᓌᓔᓎᓝ"));
		if (innerText != null)
			group.GetDeserializationData().StartBracketKey = innerText;
		innerText = reader.GetAttribute(StringDecoder.DecodeString("ᒮᓗᓍᒫᓛᓊᓌᓔᓎᓝ"));
		if (innerText != null)
			group.GetDeserializationData().EndBracketKey = innerText;
		string patternValue = reader.GetAttribute(StringDecoder.DecodeString("ᒹᓊᓝᓝᓎᓛᓗᒿᓊᓕᓞᓎ"));

		// Children
		if (!reader.IsEmptyElement) {
			int depth = reader.Depth;
			reader.Read();
			while (!reader.EOF && reader.Depth > depth) {
				if (reader.NodeType == XmlNodeType.Element) {
					if (reader.Name == StringDecoder.DecodeString("ᒻᓎᓐᓎᓡᒹᓊᓝᓝᓎᓛᓗ"))
						this.DeserializeRegexPattern(language, reader, group);
					else
						this.ThrowInvalidParentException(language, reader, StringDecoder.DecodeString("ᒻᓎᓐᓎᓡᒹᓊᓝᓝᓎᓛᓗᒰᓛᓘᓞᓙ"));
				}
				reader.Read();
			}
		}
		if ((patternValue != null) && (group.Count == 0))
			group.Add(new LexicalPattern(patternValue));
		return group;
	}

	/// <summary>
	/// Creates a scope, adds it to the state at once, and fills it from its children. Pattern
	/// groups become the start or end group according to their own scope-type attribute. A
	/// state-transition child is parsed into the scope's deserialization data.
	/// </summary>
	private void DeserializeLexicalScope(SyntaxLanguage language, XmlTextReader reader, LexicalState lexicalState) {
		LexicalScope lexicalScope = new LexicalScope();
		lexicalScope.SetDeserializationData(new LexicalScopeDeserializationData());
		lexicalState.LexicalScopes.Add(lexicalScope);

		// Set general scope properties
		string innerText = reader.GetAttribute(StringDecoder.DecodeString("ᒫᓛᓊᓌᓔᓎᓝᒱᓒᓐᓑᓕᓒᓐᓑᓝ"));
		if (innerText != null) {
			try {
				lexicalScope.GetDeserializationData().BracketHighlight = bool.Parse(innerText);
			}
			catch {}
		}

		// Children
		if (!reader.IsEmptyElement) {
			int depth = reader.Depth;
			reader.Read();
			while (!reader.EOF && reader.Depth > depth) {
				if (reader.NodeType == XmlNodeType.Element) {
					string name = reader.Name;
					// group is reset for every child, so the assignment block below runs only for
					// pattern-group children.
					LexicalPatternGroup group = null;
					if (name == StringDecoder.DecodeString("ᒮᓡᓙᓕᓒᓌᓒᓝᒹᓊᓝᓝᓎᓛᓗᒰᓛᓘᓞᓙ"))
						group = this.DeserializeExplicitPatternGroup(language, reader);
					else if (name == StringDecoder.DecodeString("ᒻᓎᓐᓎᓡᒹᓊᓝᓝᓎᓛᓗᒰᓛᓘᓞᓙ"))
						group = this.DeserializeRegexPatternGroup(language, reader);
					else if (name == StringDecoder.DecodeString("ᒼᓝᓊᓝᓎᒽᓛᓊᓗᓜᓒᓝᓒᓘᓗ"))
						this.DeserializeStateTransition(language, reader, lexicalScope);
					else
						this.ThrowInvalidParentException(language, reader, StringDecoder.DecodeString("ᒼᓌᓘᓙᓎ"));

					// Assign the pattern group to the start or end of the scope
					if (group != null) {
						// The scope type comes from the group's own attribute. If two groups claim
						// the same slot, the later one replaces the earlier one. A group whose
						// scope type matches neither fixed value raises an error.
						string scopeType = group.GetDeserializationData().ScopeType;
						if (scopeType == StringDecoder.DecodeString("ᒮᓗᓍᒼᓌᓘᓙᓎ"))
							lexicalScope.EndLexicalPatternGroup = group;
						else if (scopeType == StringDecoder.DecodeString("ᒼᓝᓊᓛᓝᒼᓌᓘᓙᓎ"))
							lexicalScope.StartLexicalPatternGroup = group;
						else
							this.ThrowException(language, reader, StringDecoder.DecodeString("ᒪᒉᒐᒽᓢᓙᓎᒐᒉᓊᓝᓝᓛᓒᓋᓞᓝᓎᒉᓖᓞᓜᓝᒉᓋᓎᒉᓜᓙᓎᓌᓒᓏᓒᓎᓍᒉᓘᓗᒉᓙᓊᓝᓝᓎᓛᓗᒉᓐᓛᓘᓞᓙᓜᒉᓍᓎᓏᓒᓗᓎᓍᒉᓒᓗᒉᓊᒉᓜᓌᓘᓙᓎᒗ"));
					}
				}
				reader.Read();
			}
		}

		// Verify required elements
		if (lexicalScope.StartLexicalPatternGroup == null)
			this.ThrowException(language, reader, StringDecoder.DecodeString("ᒪᒉᓜᓌᓘᓙᓎᒉᓜᓝᓊᓛᓝᒉᓙᓊᓝᓝᓎᓛᓗᒉᓐᓛᓘᓞᓙᒉᓒᓜᒉᓛᓎᓚᓞᓒᓛᓎᓍᒉᓏᓘᓛᒉᓎᓊᓌᓑᒉᓜᓌᓘᓙᓎᒗ"));
		// A start group is required, and the start and end groups may each hold at most one
		// pattern. SerializeLexicalPatternGroup relies on this: it writes a scope group's single
		// pattern as an attribute and never writes pattern children for a group that belongs to a
		// scope.
		if (lexicalScope.StartLexicalPatternGroup.Count > 1)
			this.ThrowException(language, reader, StringDecoder.DecodeString("ᒪᒉᓜᓌᓘᓙᓎᒉᓜᓝᓊᓛᓝᒉᓙᓊᓝᓝᓎᓛᓗᒉᓐᓛᓘᓞᓙᒉᓖᓊᓢᒉᓘᓗᓕᓢᒉᓌᓘᓗᓝᓊᓒᓗᒉᓘᓗᓎᒉᓙᓊᓝᓝᓎᓛᓗᒗ"));
		if ((lexicalScope.EndLexicalPatternGroup != null) && (lexicalScope.EndLexicalPatternGroup.Count > 1))
			this.ThrowException(language, reader, StringDecoder.DecodeString("ᒪᒉᓜᓌᓘᓙᓎᒉᓎᓗᓍᒉᓙᓊᓝᓝᓎᓛᓗᒉᓐᓛᓘᓞᓙᒉᓖᓊᓢᒉᓘᓗᓕᓢᒉᓌᓘᓗᓝᓊᓒᓗᒉᓘᓗᓎᒉᓙᓊᓝᓝᓎᓛᓗᒗ"));
		// A state key is set only through DeserializeStateTransition, so this check means a scope
		// with a transition must have an end group. A scope without a transition may omit the end
		// group.
		if ((lexicalScope.GetDeserializationData().StateKey != null) && (lexicalScope.EndLexicalPatternGroup == null))
			this.ThrowException(language, reader, StringDecoder.DecodeString("ᒪᒉᓜᓝᓊᓝᓎᒉᓝᓛᓊᓗᓜᓒᓝᓒᓘᓗᒉᓖᓊᓢᒉᓗᓘᓝᒉᓋᓎᒉᓜᓙᓎᓌᓒᓏᓒᓎᓍᒉᓞᓗᓕᓎᓜᓜᒉᓊᓗᒉᓎᓗᓍᒉᓙᓊᓝᓝᓎᓛᓗᒉᓐᓛᓘᓞᓙᒉᓒᓜᒉᓙᓛᓎᓜᓎᓗᓝᒉᓒᓗᒉᓝᓑᓎᒉᓜᓌᓘᓙᓎᒗ"));
	}

	private void DeserializeLexicalScopes(SyntaxLanguage language, XmlTextReader reader, LexicalState lexicalState) {
		if (!reader.IsEmptyElement) {
			int depth = reader.Depth;
			reader.Read();
			while (!reader.EOF && reader.Depth > depth) {
				if (reader.NodeType == XmlNodeType.Element) {
					if (reader.Name == StringDecoder.DecodeString("ᒼᓌᓘᓙᓎ"))
						this.DeserializeLexicalScope(language, reader, lexicalState);
					else
						this.ThrowInvalidParentException(language, reader, StringDecoder.DecodeString("ᒼᓌᓘᓙᓎᓜ"));
				}
				reader.Read();
			}
		}
	}

	private void DeserializeLexicalState(SyntaxLanguage language, XmlTextReader reader) {
		// The state is added to language.LexicalStates immediately, so it is already in the
		// collection while its scopes and groups are being parsed.
		string key = this.GetRequiredAttribute(language, reader, StringDecoder.DecodeString("ᒼᓝᓊᓝᓎ"), StringDecoder.DecodeString("ᒴᓎᓢ"));
		LexicalState lexicalState = new LexicalState(key);
		lexicalState.SetDeserializationData(new LexicalStateDeserializationData());
		language.LexicalStates.Add(lexicalState);

		// Set the default token key
		string tokenKey = reader.GetAttribute(StringDecoder.DecodeString("ᒽᓘᓔᓎᓗᒴᓎᓢ"));
		if (tokenKey == null)
			tokenKey = StringDecoder.DecodeString("ᒭᓎᓏᓊᓞᓕᓝᒽᓘᓔᓎᓗ");
		lexicalState.DefaultTokenKey = tokenKey;

		// Set the lexical state ID
		string innerText = reader.GetAttribute(StringDecoder.DecodeString("ᒲᒭ"));
		// IDs are resolved in the same order as token IDs. An explicit numeric ID comes first.
		// Otherwise the ID is a reflected constant from LexicalStateIDType whose name matches the
		// state key, with the key's last five characters removed when it ends in the fixed state
		// suffix.
		if (innerText != null) {
			try {
				lexicalState.ID = Int32.Parse(innerText.Trim());
			}
			catch {
				this.ThrowException(language, reader, String.Format(StringDecoder.DecodeString("ᒽᓑᓎᒉᓕᓎᓡᓒᓌᓊᓕᒉᓜᓝᓊᓝᓎᒉᒐᓤᒙᓦᒐᒉᓌᓘᓗᓝᓊᓒᓗᓜᒉᓊᓗᒉᒲᒭᒉᒐᓤᒚᓦᒐᒉᓝᓑᓊᓝᒉᓒᓜᒉᓗᓘᓝᒉᓊᒉᓟᓊᓕᓒᓍᒉᓒᓗᓝᓎᓐᓎᓛᒉᓗᓞᓖᓋᓎᓛᒗ"), key, innerText));
			}
		}
		else if (language.LexicalStateIDType != null) {
			foreach (FieldInfo fieldInfo in language.LexicalStateIDType.GetFields()) {
				if (fieldInfo.IsStatic) {
					if ((fieldInfo.FieldType.IsEnum) || ((fieldInfo.IsLiteral) && (fieldInfo.FieldType == typeof(int)))) {
						if ((fieldInfo.Name == key) || 
							((key.Length > 5) && (key.EndsWith(StringDecoder.DecodeString("ᒼᓝᓊᓝᓎ"))) && (fieldInfo.Name == key.Substring(0, key.Length - 5)))) {
							lexicalState.ID = (int)fieldInfo.GetValue(null);
							break;
						}
					}
				}
			}
			// As with token IDs, a reflected value of zero counts as not found. With no ID type
			// and no attribute, ID keeps its initial value.
			if (lexicalState.ID == 0)
				this.ThrowException(language, reader, String.Format(StringDecoder.DecodeString("ᒽᓑᓎᒉᓕᓊᓗᓐᓞᓊᓐᓎᒉᒐᓤᒙᓦᒐᒉᓑᓊᓜᒉᓊᒉᒼᓝᓊᓝᓎᒲᒭᒽᓢᓙᓎᒷᓊᓖᓎᒉᓑᓘᓠᓎᓟᓎᓛᒉᓗᓘᒉᓒᓗᓝᓎᓐᓎᓛᒉᓌᓘᓗᓜᓝᓊᓗᓝᒉᓘᓗᒉᓝᓑᓎᒉᒐᓤᒚᓦᒐᒉᓌᓕᓊᓜᓜᒉᓌᓘᓞᓕᓍᒉᓋᓎᒉᓏᓘᓞᓗᓍᒉᓠᓒᓝᓑᒉᓝᓑᓎᒉᓗᓊᓖᓎᒉᒐᓤᒛᓦᒐᒗ"), language.Key, language.LexicalStateIDType.FullName, key));
		}

		// Set the default token ID
		innerText = reader.GetAttribute(StringDecoder.DecodeString("ᒽᓘᓔᓎᓗᒲᒭ"));
		// The default token ID is resolved the same way, against tokenKey, which may be the
		// fallback key chosen above.
		if (innerText != null) {
			try {
				lexicalState.DefaultTokenID = Int32.Parse(innerText.Trim());
			}
			catch {
				this.ThrowException(language, reader, String.Format(StringDecoder.DecodeString("ᒽᓑᓎᒉᓕᓎᓡᓒᓌᓊᓕᒉᓜᓝᓊᓝᓎᒉᒐᓤᒙᓦᒐᒉᓌᓘᓗᓝᓊᓒᓗᓜᒉᓊᒉᓍᓎᓏᓊᓞᓕᓝᒉᓝᓘᓔᓎᓗᒉᒲᒭᒉᒐᓤᒚᓦᒐᒉᓝᓑᓊᓝᒉᓒᓜᒉᓗᓘᓝᒉᓊᒉᓟᓊᓕᓒᓍᒉᓒᓗᓝᓎᓐᓎᓛᒉᓗᓞᓖᓋᓎᓛᒗ"), key, innerText));
			}
		}
		else if (language.TokenIDType != null) {
			foreach (FieldInfo fieldInfo in language.TokenIDType.GetFields()) {
				if (fieldInfo.IsStatic) {
					if ((fieldInfo.FieldType.IsEnum) || ((fieldInfo.IsLiteral) && (fieldInfo.FieldType == typeof(int)))) {
						if ((fieldInfo.Name == tokenKey) || 
							((tokenKey.Length > 5) && (tokenKey.EndsWith(StringDecoder.DecodeString("ᒽᓘᓔᓎᓗ"))) && (fieldInfo.Name == tokenKey.Substring(0, tokenKey.Length - 5)))) {
							lexicalState.DefaultTokenID = (int)fieldInfo.GetValue(null);
							break;
						}
					}
				}
			}
			if (lexicalState.DefaultTokenID == 0)
				this.ThrowException(language, reader, String.Format(StringDecoder.DecodeString("ᒽᓑᓎᒉᓕᓊᓗᓐᓞᓊᓐᓎᒉᒐᓤᒙᓦᒐᒉᓑᓊᓜᒉᓊᒉᒽᓘᓔᓎᓗᒲᒭᒽᓢᓙᓎᒷᓊᓖᓎᒉᓑᓘᓠᓎᓟᓎᓛᒉᓝᓑᓎᒉᓕᓎᓡᓒᓌᓊᓕᒉᓜᓝᓊᓝᓎᒉᒐᓤᒚᓦᒐᒉᓌᓘᓗᓝᓊᓒᓗᓜᒉᓊᒉᓝᓘᓔᓎᓗᒉᒐᓤᒛᓦᒐᒉᓊᓗᓍᒉᓗᓘᒉᓒᓗᓝᓎᓐᓎᓛᒉᓌᓘᓗᓜᓝᓊᓗᓝᒉᓘᓗᒉᓝᓑᓎᒉᒐᓤᒜᓦᒐᒉᓌᓕᓊᓜᓜᒉᓌᓘᓞᓕᓍᒉᓋᓎᒉᓏᓘᓞᓗᓍᒉᓠᓒᓝᓑᒉᓝᓑᓎᒉᓗᓊᓖᓎᒉᒐᓤᒛᓦᒐᒗ"), language.Key, key, tokenKey, language.TokenIDType.FullName));
		}

		// Set highlighting style information
		innerText = reader.GetAttribute(StringDecoder.DecodeString("ᒼᓝᓢᓕᓎ"));
		if (innerText != null)
			lexicalState.GetDeserializationData().StyleKey = innerText;

		// Set child language information
		string childLanguageFileName = reader.GetAttribute(StringDecoder.DecodeString("ᒯᓒᓕᓎᓗᓊᓖᓎ"));
		string childLanguageKey = reader.GetAttribute(StringDecoder.DecodeString("ᒵᓊᓗᓐᓞᓊᓐᓎ"));
		// A child language is given either by file name or by language key; when both are present,
		// the file name is used and the key is ignored. A key reference is stored between fixed
		// delimiter strings in the same field that otherwise holds the file name.
		if ((childLanguageFileName != null) || (childLanguageKey != null)) {
			if (childLanguageFileName != null) {
				// FolderPath is null only when no path was passed to LoadLanguages, so a
				// definition loaded without a path cannot use file references.
				if (language.GetDeserializationData().FolderPath == null)
					this.ThrowException(language, reader, StringDecoder.DecodeString("ᒵᓊᓗᓐᓞᓊᓐᓎᓜᒉᓕᓘᓊᓍᓎᓍᒉᓏᓛᓘᓖᒉᓗᓘᓗᒖᓏᓒᓕᓎᒉᓜᓝᓛᓎᓊᓖᓜᒉᓌᓊᓗᓗᓘᓝᒉᓑᓊᓟᓎᒉᓌᓑᓒᓕᓍᒉᓕᓊᓗᓐᓞᓊᓐᓎᓜᒉᓜᓒᓗᓌᓎᒉᓝᓑᓎᒉᓍᓎᓜᓎᓛᓒᓊᓕᓒᓣᓎᓛᒉᓍᓘᓎᓜᒉᓗᓘᓝᒉᓔᓗᓘᓠᒉᓠᓑᓎᓛᓎᒉᓝᓘᒉᓜᓎᓊᓛᓌᓑᒉᓏᓘᓛᒉᓝᓑᓎᓖᒗ"));
				lexicalState.GetDeserializationData().ChildLanguageReference = childLanguageFileName;
				string backColor = reader.GetAttribute(StringDecoder.DecodeString("ᒬᓑᓒᓕᓍᒵᓊᓗᓐᓞᓊᓐᓎᒫᓊᓌᓔᒬᓘᓕᓘᓛ"));
				// The back color is converted only when it is present and, after lowercasing,
				// differs from a fixed keyword. That keyword therefore leaves
				// ChildLanguageBackColor unset in any letter case.
				if ((backColor != null) && (backColor.ToLower() != StringDecoder.DecodeString("ᓍᓎᓏᓊᓞᓕᓝ")))
					lexicalState.GetDeserializationData().ChildLanguageBackColor = UIColor.FromWebColor(backColor).ToColor();
			}
			else
				lexicalState.GetDeserializationData().ChildLanguageReference = StringDecoder.DecodeString("ᓤ") + childLanguageKey + StringDecoder.DecodeString("ᓦ");
		}

		// Children
		if (!reader.IsEmptyElement) {
			int depth = reader.Depth;
			reader.Read();
			while (!reader.EOF && reader.Depth > depth) {
				if (reader.NodeType == XmlNodeType.Element) {
					string name = reader.Name;
					// Child-state, pattern-group and scope containers may appear in any order and
					// more than once. Repeated containers append to the same collections.
					if (name == StringDecoder.DecodeString("ᒬᓑᓒᓕᓍᒼᓝᓊᓝᓎᓜ"))
						this.DeserializeChildStates(language, reader, lexicalState);
					else if (name == StringDecoder.DecodeString("ᒹᓊᓝᓝᓎᓛᓗᒰᓛᓘᓞᓙᓜ"))
						this.DeserializePatternGroups(language, reader, lexicalState);
					else if (name == StringDecoder.DecodeString("ᒼᓌᓘᓙᓎᓜ"))
						this.DeserializeLexicalScopes(language, reader, lexicalState);
					else
						this.ThrowInvalidParentException(language, reader, StringDecoder.DecodeString("ᒼᓝᓊᓝᓎ"));
				}
				reader.Read();
			}
		}

		// Verify a state that loads a child language from a file
		if (childLanguageFileName != null) {
			// A state that loads a child language from a file must contain exactly one scope, with
			// both a start and an end group, and nothing else: no pattern groups and no child
			// states. These checks run after the children have been read, so the counts are final.
			if (lexicalState.LexicalScopes.Count != 1)
				this.ThrowException(language, reader, StringDecoder.DecodeString("ᒪᒉᓜᓝᓊᓝᓎᒉᓝᓑᓊᓝᒉᓜᓙᓎᓌᓒᓏᓒᓎᓜᒉᓊᒉᓌᓑᓒᓕᓍᒉᓕᓊᓗᓐᓞᓊᓐᓎᒉᓏᓒᓕᓎᓗᓊᓖᓎᒉᓖᓞᓜᓝᒉᓌᓘᓗᓝᓊᓒᓗᒉᓘᓗᓎᒉᓜᓌᓘᓙᓎᒗ"));
			if ((lexicalState.LexicalScopes[0].StartLexicalPatternGroup == null) || (lexicalState.LexicalScopes[0].EndLexicalPatternGroup == null))
				this.ThrowException(language, reader, StringDecoder.DecodeString("ᒪᒉᓜᓝᓊᓝᓎᒉᓝᓑᓊᓝᒉᓜᓙᓎᓌᓒᓏᓒᓎᓜᒉᓊᒉᓌᓑᓒᓕᓍᒉᓕᓊᓗᓐᓞᓊᓐᓎᒉᓏᓒᓕᓎᓗᓊᓖᓎᒉᓖᓞᓜᓝᒉᓌᓘᓗᓝᓊᓒᓗᒉᓘᓗᓎᒉᓜᓌᓘᓙᓎᒉᓠᓒᓝᓑᒉᓊᒉᓜᓝᓊᓛᓝᒉᓊᓗᓍᒉᓎᓗᓍᒉᓙᓊᓝᓝᓎᓛᓗᒉᓐᓛᓘᓞᓙᒗ"));
			if (lexicalState.LexicalPatternGroups.Count > 0)
				this.ThrowException(language, reader, StringDecoder.DecodeString("ᒪᒉᓜᓝᓊᓝᓎᒉᓝᓑᓊᓝᒉᓜᓙᓎᓌᓒᓏᓒᓎᓜᒉᓊᒉᓌᓑᓒᓕᓍᒉᓕᓊᓗᓐᓞᓊᓐᓎᒉᓏᓒᓕᓎᓗᓊᓖᓎᒉᓖᓊᓢᒉᓗᓘᓝᒉᓌᓘᓗᓝᓊᓒᓗᒉᓊᓗᓢᒉᓙᓊᓝᓝᓎᓛᓗᒉᓐᓛᓘᓞᓙᓜᒗ"));
			if (lexicalState.ChildLexicalStates.Count > 0)
				this.ThrowException(language, reader, StringDecoder.DecodeString("ᒪᒉᓜᓝᓊᓝᓎᒉᓝᓑᓊᓝᒉᓜᓙᓎᓌᓒᓏᓒᓎᓜᒉᓊᒉᓌᓑᓒᓕᓍᒉᓕᓊᓗᓐᓞᓊᓐᓎᒉᓏᓒᓕᓎᓗᓊᓖᓎᒉᓖᓊᓢᒉᓗᓘᓝᒉᓌᓘᓗᓝᓊᓒᓗᒉᓊᓗᓢᒉᓌᓑᓒᓕᓍᒉᓜᓝᓊᓝᓎᓜᒗ"));
		}
	}

	private void DeserializeLexicalStates(SyntaxLanguage language, XmlTextReader reader) {
		if (!reader.IsEmptyElement) {
			int depth = reader.Depth;
			reader.Read();
			while (!reader.EOF && reader.Depth > depth) {
				if (reader.NodeType == XmlNodeType.Element) {
					if (reader.Name == StringDecoder.DecodeString("ᒼᓝᓊᓝᓎ"))
						this.DeserializeLexicalState(language, reader);
					else
						this.ThrowInvalidParentException(language, reader, StringDecoder.DecodeString("ᒼᓝᓊᓝᓎᓜ"));
				}
				reader.Read();
			}
		}
	}

	/// <summary>
	/// Fills the scope's deserialization data instead of creating an object of its own. The state
	/// key and transition pattern group stored there are what DeserializeLexicalScope checks at the
	/// end.
	/// </summary>
	private void DeserializeStateTransition(SyntaxLanguage language, XmlTextReader reader, LexicalScope lexicalScope) {
		LexicalScopeDeserializationData data = lexicalScope.GetDeserializationData();
		string stateKey = reader.GetAttribute(StringDecoder.DecodeString("ᒼᓝᓊᓝᓎ"));
		if (stateKey != null)
			data.StateKey = stateKey;

		// Set child language information
		string childLanguageFileName = reader.GetAttribute(StringDecoder.DecodeString("ᒯᓒᓕᓎᓗᓊᓖᓎ"));
		string childLanguageKey = reader.GetAttribute(StringDecoder.DecodeString("ᒵᓊᓗᓐᓞᓊᓐᓎ"));
		if ((childLanguageFileName != null) || (childLanguageKey != null)) {
			// Naming a child language implies the fixed default state key: if no state key was
			// given it is filled in, and any other explicit key is an error. The state-key check
			// at the end can therefore fail only when neither a state key nor a child language was
			// given.
			if (data.StateKey == null)
				data.StateKey = StringDecoder.DecodeString("ᒭᓎᓏᓊᓞᓕᓝᒼᓝᓊᓝᓎ");
			else if (data.StateKey != StringDecoder.DecodeString("ᒭᓎᓏᓊᓞᓕᓝᒼᓝᓊᓝᓎ"))
				this.ThrowException(language, reader, StringDecoder.DecodeString("ᓀᓑᓎᓗᒉᓊᒉᓌᓑᓒᓕᓍᒉᓕᓊᓗᓐᓞᓊᓐᓎᒉᓒᓜᒉᓜᓙᓎᓌᓒᓏᓒᓎᓍᒉᓏᓘᓛᒉᓊᒉᓜᓌᓘᓙᓎᒉᓜᓝᓊᓝᓎᒉᓝᓛᓊᓗᓜᓒᓝᓒᓘᓗᒕᒉᓝᓑᓎᒉᓕᓊᓗᓐᓞᓊᓐᓎᒐᓜᒉᓜᓝᓊᓝᓎᒉᓔᓎᓢᒉᓖᓞᓜᓝᒉᓋᓎᒉᒐᒭᓎᓏᓊᓞᓕᓝᒼᓝᓊᓝᓎᒐᒗ"));
			if (childLanguageFileName != null) {
				if (language.GetDeserializationData().FolderPath == null)
					this.ThrowException(language, reader, StringDecoder.DecodeString("ᒵᓊᓗᓐᓞᓊᓐᓎᓜᒉᓕᓘᓊᓍᓎᓍᒉᓏᓛᓘᓖᒉᓗᓘᓗᒖᓏᓒᓕᓎᒉᓜᓝᓛᓎᓊᓖᓜᒉᓌᓊᓗᓗᓘᓝᒉᓑᓊᓟᓎᒉᓌᓑᓒᓕᓍᒉᓕᓊᓗᓐᓞᓊᓐᓎᓜᒉᓜᓒᓗᓌᓎᒉᓝᓑᓎᒉᓍᓎᓜᓎᓛᓒᓊᓕᓒᓣᓎᓛᒉᓍᓘᓎᓜᒉᓗᓘᓝᒉᓔᓗᓘᓠᒉᓠᓑᓎᓛᓎᒉᓝᓘᒉᓜᓎᓊᓛᓌᓑᒉᓏᓘᓛᒉᓝᓑᓎᓖᒗ"));
				data.ChildLanguageReference = childLanguageFileName;
				string backColor = reader.GetAttribute(StringDecoder.DecodeString("ᒬᓑᓒᓕᓍᒵᓊᓗᓐᓞᓊᓐᓎᒫᓊᓌᓔᒬᓘᓕᓘᓛ"));
				if ((backColor != null) && (backColor.ToLower() != StringDecoder.DecodeString("ᓍᓎᓏᓊᓞᓕᓝ")))
					data.ChildLanguageBackColor = UIColor.FromWebColor(backColor).ToColor();
			}
			else
				data.ChildLanguageReference = StringDecoder.DecodeString("ᓤ") + childLanguageKey + StringDecoder.DecodeString("ᓦ");
		}

		// Children
		if (!reader.IsEmptyElement) {
			int depth = reader.Depth;
			reader.Read();
			while (!reader.EOF && reader.Depth > depth) {
				if (reader.NodeType == XmlNodeType.Element) {
					string name = reader.Name;
					// Only one transition pattern group is kept; if several appear, the last one
					// read replaces the earlier ones.
					if (name == StringDecoder.DecodeString("ᒮᓡᓙᓕᓒᓌᓒᓝᒹᓊᓝᓝᓎᓛᓗᒰᓛᓘᓞᓙ"))
						data.TransitionPatternGroup = this.DeserializeExplicitPatternGroup(language, reader);
					else if (name == StringDecoder.DecodeString("ᒻᓎᓐᓎᓡᒹᓊᓝᓝᓎᓛᓗᒰᓛᓘᓞᓙ"))
						data.TransitionPatternGroup = this.DeserializeRegexPatternGroup(language, reader);
					else
						this.ThrowInvalidParentException(language, reader, StringDecoder.DecodeString("ᒼᓝᓊᓝᓎᒽᓛᓊᓗᓜᓒᓝᓒᓘᓗ"));
				}
				reader.Read();
			}
		}

		// Verify required elements
		if (data.StateKey == null)
			this.ThrowException(language, reader, StringDecoder.DecodeString("ᒪᒉᓜᓝᓊᓝᓎᒉᓖᓞᓜᓝᒉᓋᓎᒉᓜᓙᓎᓌᓒᓏᓒᓎᓍᒉᓏᓘᓛᒉᓎᓊᓌᓑᒉᓜᓌᓘᓙᓎᒉᓜᓝᓊᓝᓎᒉᓝᓛᓊᓗᓜᓒᓝᓒᓘᓗᒗ"));
		if (data.TransitionPatternGroup == null)
			this.ThrowException(language, reader, StringDecoder.DecodeString("ᒪᒉᓜᓒᓗᓐᓕᓎᒉᓙᓊᓝᓝᓎᓛᓗᒉᓐᓛᓘᓞᓙᒉᓒᓜᒉᓛᓎᓚᓞᓒᓛᓎᓍᒉᓏᓘᓛᒉᓎᓊᓌᓑᒉᓜᓌᓘᓙᓎᒉᓜᓝᓊᓝᓎᒉᓝᓛᓊᓗᓜᓒᓝᓒᓘᓗᒗ"));
	}

	private void DeserializeHighlightingStyle(SyntaxLanguage language, XmlTextReader reader) {
		// Only the key is required. Missing color and font attributes are replaced by fixed
		// default strings, and every value is passed to HighlightingStyle's constructor as text.
		// SerializeLanguage omits the back color when it is Color.Empty and each font flag when it
		// is false.
		string key = this.GetRequiredAttribute(language, reader, StringDecoder.DecodeString("ᒼᓝᓢᓕᓎ"), StringDecoder.DecodeString("ᒴᓎᓢ"));
		string name = reader.GetAttribute(StringDecoder.DecodeString("ᒷᓊᓖᓎ"));
		string foreColor = reader.GetAttribute(StringDecoder.DecodeString("ᒯᓘᓛᓎᒬᓘᓕᓘᓛ"));
		if (foreColor == null) foreColor = StringDecoder.DecodeString("ᒫᓕᓊᓌᓔ");
		string backColor = reader.GetAttribute(StringDecoder.DecodeString("ᒫᓊᓌᓔᒬᓘᓕᓘᓛ"));
		if (backColor == null) backColor = StringDecoder.DecodeString("ᒭᓎᓏᓊᓞᓕᓝ");
		string bold = reader.GetAttribute(StringDecoder.DecodeString("ᒫᓘᓕᓍ"));
		if (bold == null) bold = StringDecoder.DecodeString("ᓏᓊᓕᓜᓎ");
		string italic = reader.GetAttribute(StringDecoder.DecodeString("ᒲᓝᓊᓕᓒᓌ"));
		if (italic == null) italic = StringDecoder.DecodeString("ᓏᓊᓕᓜᓎ");
		string underline = reader.GetAttribute(StringDecoder.DecodeString("ᒾᓗᓍᓎᓛᓕᓒᓗᓎ"));
		if (underline == null) underline = StringDecoder.DecodeString("ᓏᓊᓕᓜᓎ");
		HighlightingStyle highlightingStyle = new HighlightingStyle(key, name, foreColor, backColor, bold, italic, underline);
		language.HighlightingStyles.Add(highlightingStyle);

		if (!reader.IsEmptyElement) {
			int depth = reader.Depth;
			reader.Read();
			while (!reader.EOF && reader.Depth > depth) {
				if (reader.NodeType == XmlNodeType.Element)
					this.ThrowInvalidParentException(language, reader, StringDecoder.DecodeString("ᒼᓝᓢᓕᓎ"));
				reader.Read();
			}
		}
	}

	private void DeserializeHighlightingStyles(SyntaxLanguage language, XmlTextReader reader) {
		if (!reader.IsEmptyElement) {
			int depth = reader.Depth;
			reader.Read();
			while (!reader.EOF && reader.Depth > depth) {
				if (reader.NodeType == XmlNodeType.Element) {
					if (reader.Name == StringDecoder.DecodeString("ᒼᓝᓢᓕᓎ"))
						this.DeserializeHighlightingStyle(language, reader);
					else
						this.ThrowInvalidParentException(language, reader, StringDecoder.DecodeString("ᒼᓝᓢᓕᓎᓜ"));
				}
				reader.Read();
			}
		}
	}

	/// <summary>
	/// Reads one language element in three steps. First come the required key, definition version
	/// and secure flag. Then come the optional word-character sets and ID types, and finally the
	/// children.
	/// </summary>
	private SyntaxLanguage DeserializeLanguage(XmlTextReader reader, string path) {
		// Get information about the language definition
		string key = this.GetRequiredAttribute(null, reader, StringDecoder.DecodeString("ᒼᓢᓗᓝᓊᓡᒵᓊᓗᓐᓞᓊᓐᓎ"), StringDecoder.DecodeString("ᒴᓎᓢ"));
		string version = this.GetRequiredAttribute(null, reader, StringDecoder.DecodeString("ᒼᓢᓗᓝᓊᓡᒵᓊᓗᓐᓞᓊᓐᓎ"), StringDecoder.DecodeString("ᒵᓊᓗᓐᓞᓊᓐᓎᒭᓎᓏᓒᓗᓒᓝᓒᓘᓗᒿᓎᓛᓜᓒᓘᓗ"));
		// The version must equal a fixed string exactly. Any other text is an error, even one that
		// differs only in formatting.
		if (version != StringDecoder.DecodeString("ᒜᒗᒙ"))
			this.ThrowException(null, reader, StringDecoder.DecodeString("ᒽᓑᓒᓜᒉᓜᓎᓛᓒᓊᓕᓒᓣᓎᓛᒉᓌᓊᓗᒉᓘᓗᓕᓢᒉᓛᓎᓊᓍᒉᓕᓊᓗᓐᓞᓊᓐᓎᓜᒉᓠᓒᓝᓑᒉᓊᒉᓕᓊᓗᓐᓞᓊᓐᓎᒉᓍᓎᓏᓒᓗᓒᓝᓒᓘᓗᒉᓟᓎᓛᓜᓒᓘᓗᒉᓘᓏᒉᒐᒜᒗᒙᒐᒉᓊᓗᓍᒉᓝᓑᓎᒉᓌᓞᓛᓛᓎᓗᓝᒉᓕᓊᓗᓐᓞᓊᓐᓎᒐᓜᒉᓟᓎᓛᓜᓒᓘᓗᒉᓒᓜᒉᒐ") + version + StringDecoder.DecodeString("ᒐᒗ"));
		// The secure attribute must be present and non-empty, but text bool.Parse rejects is
		// ignored, and secure then stays true.
		bool secure = true;
		string innerText = this.GetRequiredAttribute(null, reader, StringDecoder.DecodeString("ᒼᓢᓗᓝᓊᓡᒵᓊᓗᓐᓞᓊᓐᓎ"), StringDecoder.DecodeString("ᒼᓎᓌᓞᓛᓎ"));
		try {
			secure = bool.Parse(innerText);
		}
		catch {}
		SyntaxLanguage language = new SyntaxLanguage(key, secure);
		language.SetDeserializationData(new SyntaxLanguageDeserializationData());

		// Update the path in the language information
		if (path != null) {
			// The file name and folder are stored separately so error messages and child file
			// names can rebuild paths. A directory separator is appended to a folder that is not
			// empty, so FolderPath plus FileName forms the path the file was loaded by.
			language.GetDeserializationData().FileName = Path.GetFileName(path);
			path = Path.GetDirectoryName(path);
			if ((path.Length > 0) && (!path.EndsWith(StringDecoder.DecodeString("ᓅ"))))
				path += StringDecoder.DecodeString("ᓅ");
		}
		language.GetDeserializationData().FolderPath = path;

		// Check for custom word characters
		string wordContainsAdditionalCharacters = reader.GetAttribute(StringDecoder.DecodeString("ᓀᓘᓛᓍᒬᓘᓗᓝᓊᓒᓗᓜᒪᓍᓍᓒᓝᓒᓘᓗᓊᓕᒬᓑᓊᓛᓊᓌᓝᓎᓛᓜ"));
		// Each character of the attribute is added to a fresh CharClass, so the set is given with
		// no separators; for "-_" both '-' and '_' are added. SerializeLanguage produces this text
		// by expanding each CharInterval back into its characters.
		if (wordContainsAdditionalCharacters != null) {
			language.WordContainsAdditionalCharacters = new CharClass();
			foreach (char c in wordContainsAdditionalCharacters)
				language.WordContainsAdditionalCharacters.Add(c);
		}
		string wordStandaloneCharacters = reader.GetAttribute(StringDecoder.DecodeString("ᓀᓘᓛᓍᒼᓝᓊᓗᓍᓊᓕᓘᓗᓎᒬᓑᓊᓛᓊᓌᓝᓎᓛᓜ"));
		if (wordStandaloneCharacters != null) {
			language.WordStandaloneCharacters = new CharClass();
			foreach (char c in wordStandaloneCharacters)
				language.WordStandaloneCharacters.Add(c);
		}

		// Load any lexical state ID types
		string lexicalStateIDType = reader.GetAttribute(StringDecoder.DecodeString("ᒼᓝᓊᓝᓎᒲᒭᒽᓢᓙᓎᒷᓊᓖᓎ"));
		// Type.GetType is called with throwOnError false and ignoreCase true, so a type that
		// cannot be found yields null, which is reported here as an error. SerializeLanguage
		// stores the full type name together with the assembly's simple name for this lookup.
		if (lexicalStateIDType != null) {
			language.LexicalStateIDType = Type.GetType(lexicalStateIDType, false, true);
			if (language.LexicalStateIDType == null)
				this.ThrowException(language, reader, String.Format(StringDecoder.DecodeString("ᒽᓑᓎᒉᓜᓝᓊᓝᓎᒉᒲᒭᒉᓝᓢᓙᓎᒉᒐᓤᒙᓦᒐᒉᓌᓘᓞᓕᓍᒉᓗᓘᓝᒉᓋᓎᒉᓕᓘᓊᓍᓎᓍᒗ"), lexicalStateIDType));
		}

		// Load any token ID types
		string tokenIDType = reader.GetAttribute(StringDecoder.DecodeString("ᒽᓘᓔᓎᓗᒲᒭᒽᓢᓙᓎᒷᓊᓖᓎ"));
		// Both ID types are set before any child is read, because the state and pattern-group
		// readers consult them to resolve IDs by name.
		if (tokenIDType != null) {
			language.TokenIDType = Type.GetType(tokenIDType, false, true);
			if (language.TokenIDType == null)
				this.ThrowException(language, reader, String.Format(StringDecoder.DecodeString("ᒽᓑᓎᒉᓝᓘᓔᓎᓗᒉᒲᒭᒉᓝᓢᓙᓎᒉᒐᓤᒙᓦᒐᒉᓌᓘᓞᓕᓍᒉᓗᓘᓝᒉᓋᓎᒉᓕᓘᓊᓍᓎᓍᒗ"), tokenIDType));
		}

		// Children
		if (!reader.IsEmptyElement) {
			int depth = reader.Depth;
			reader.Read();
			while (!reader.EOF && reader.Depth > depth) {
				if (reader.NodeType == XmlNodeType.Element) {
					string name = reader.Name;
					// Sections may appear in any order and may repeat; each reader appends to the
					// language's collections.
					if (name == StringDecoder.DecodeString("ᒮᓡᓊᓖᓙᓕᓎᒽᓎᓡᓝ"))
						this.DeserializeExampleText(language, reader);
					else if (name == StringDecoder.DecodeString("ᒶᓊᓌᓛᓘᓜ"))
						this.DeserializeLexicalMacros(language, reader);
					else if (name == StringDecoder.DecodeString("ᒹᓛᓘᓙᓎᓛᓝᓒᓎᓜ"))
						this.DeserializeProperties(language, reader);
					else if (name == StringDecoder.DecodeString("ᒼᓝᓊᓝᓎᓜ"))
						this.DeserializeLexicalStates(language, reader);
					else if (name == StringDecoder.DecodeString("ᒼᓝᓢᓕᓎᓜ"))
						this.DeserializeHighlightingStyles(language, reader);
					else if (name == StringDecoder.DecodeString("ᒽᓛᓒᓐᓐᓎᓛᓜ"))
						this.DeserializeTriggers(language, reader);
					else
						this.ThrowInvalidParentException(language, reader, StringDecoder.DecodeString("ᒼᓢᓗᓝᓊᓡᒵᓊᓗᓐᓞᓊᓐᓎ"));
				}
				reader.Read();
			}
		}
		// Every language needs a state with the fixed default key, which becomes
		// DefaultLexicalState. A missing one is reported with the reader's position after the
		// children.
		if (!language.LexicalStates.Contains(StringDecoder.DecodeString("ᒭᓎᓏᓊᓞᓕᓝᒼᓝᓊᓝᓎ")))
			this.ThrowException(language, reader, StringDecoder.DecodeString("ᒷᓘᒉᒐᒭᓎᓏᓊᓞᓕᓝᒼᓝᓊᓝᓎᒐᒉᓠᓊᓜᒉᓕᓘᓌᓊᓝᓎᓍᒉᓠᓒᓝᓑᓒᓗᒉᓝᓑᓎᒉᓕᓊᓗᓐᓞᓊᓐᓎᒗ"));
		language.DefaultLexicalState = language.LexicalStates[StringDecoder.DecodeString("ᒭᓎᓏᓊᓞᓕᓝᒼᓝᓊᓝᓎ")];
		return language;
	}

	/// <summary>
	/// Reads a container of language elements. Each one is read by DeserializeLanguage with the
	/// same path, so every language in one file gets the same FileName and FolderPath.
	/// </summary>
	private void DeserializeLanguages(SyntaxLanguageCollection languageCollection, XmlTextReader reader, string path) {
		if (!reader.IsEmptyElement) {
			int depth = reader.Depth;
			reader.Read();
			while (!reader.EOF && reader.Depth > depth) {
				if (reader.NodeType == XmlNodeType.Element) {
					if (reader.Name == StringDecoder.DecodeString("ᒼᓢᓗᓝᓊᓡᒵᓊᓗᓐᓞᓊᓐᓎ"))
						languageCollection.AddLanguage(this.DeserializeLanguage(reader, path));
					else
						this.ThrowInvalidParentException(null, reader, StringDecoder.DecodeString("ᒼᓢᓗᓝᓊᓡᒵᓊᓗᓐᓞᓊᓐᓎᓜ"));
				}
				reader.Read();
			}
		}
		// The count covers the whole collection, so an empty container passes if Deserialize has
		// already added a language before it.
		if (languageCollection.Count == 0)
			this.ThrowException(null, reader, StringDecoder.DecodeString("ᒷᓘᒉᓕᓊᓗᓐᓞᓊᓐᓎᓜᒉᓠᓎᓛᓎᒉᓜᓙᓎᓌᓒᓏᓒᓎᓍᒉᓠᓒᓝᓑᓒᓗᒉᓝᓑᓎᒉᓕᓊᓗᓐᓞᓊᓐᓎᒉᓍᓎᓏᓒᓗᓒᓝᓒᓘᓗᒗ"));
	}

	/// <summary>
	/// Triggers are appended in document order, and only the two trigger kinds are accepted.
	/// </summary>
	private void DeserializeTriggers(SyntaxLanguage language, XmlTextReader reader) {
		if (!reader.IsEmptyElement) {
			int depth = reader.Depth;
			reader.Read();
			while (!reader.EOF && reader.Depth > depth) {
				if (reader.NodeType == XmlNodeType.Element) {
					string name = reader.Name;
					if (name == StringDecoder.DecodeString("ᒪᓞᓝᓘᒻᓎᓙᓕᓊᓌᓎᒽᓛᓒᓐᓐᓎᓛ"))
						this.DeserializeAutoReplaceTrigger(language, reader);
					else if (name == StringDecoder.DecodeString("ᒴᓎᓢᒹᓛᓎᓜᓜᒽᓛᓒᓐᓐᓎᓛ"))
						this.DeserializeKeyPressTrigger(language, reader);
					else
						this.ThrowInvalidParentException(language, reader, StringDecoder.DecodeString("ᒽᓛᓒᓐᓐᓎᓛᓜ"));
				}
				reader.Read();
			}
		}
	}

	/// <summary>Gets the text to write for a lexical state ID.</summary>
	/// <returns>The ID as text, or <see langword="null"/> if the key already resolves to the ID.</returns>
	private string GetLexicalState(SyntaxLanguage language, string lexicalStateKey, int id) {
		// Lets the writer decide whether an ID attribute is needed. If a qualifying constant has
		// this ID's value and its name matches the key under the same rules
		// DeserializeLexicalState uses, reading the key back would restore the ID, so null is
		// returned and no attribute is written. Otherwise the number is returned as text, for
		// example "7" for an ID of 7 with no matching constant.
		if (language.LexicalStateIDType != null) {
			foreach (FieldInfo fieldInfo in language.LexicalStateIDType.GetFields()) {
				if (fieldInfo.IsStatic) {
					if ((fieldInfo.FieldType.IsEnum) || ((fieldInfo.IsLiteral) && (fieldInfo.FieldType == typeof(int)))) {
						if ((int)fieldInfo.GetValue(null) == id) {
							if ((fieldInfo.Name == lexicalStateKey) || 
								((lexicalStateKey.Length > 5) && (lexicalStateKey.EndsWith(StringDecoder.DecodeString("ᒼᓝᓊᓝᓎ"))) && (fieldInfo.Name == lexicalStateKey.Substring(0, lexicalStateKey.Length - 5))))
								return null;
						}
					}
				}
			}
		}

		// The corresponding lexical state constant wasn't found
		return id.ToString();
	}

	/// <summary>Gets the text to write for a token ID.</summary>
	/// <returns>The ID as text, or <see langword="null"/> if the key already resolves to the ID.</returns>
	private string GetToken(SyntaxLanguage language, string tokenKey, int tokenID) {
		// Counterpart of GetLexicalState for token IDs, using the token-key rules of the
		// pattern-group and state readers. With no TokenIDType, every nonzero ID is returned as a
		// number.
		if (language.TokenIDType != null) {
			foreach (FieldInfo fieldInfo in language.TokenIDType.GetFields()) {
				if (fieldInfo.IsStatic) {
					if ((fieldInfo.FieldType.IsEnum) || ((fieldInfo.IsLiteral) && (fieldInfo.FieldType == typeof(int)))) {
						if ((int)fieldInfo.GetValue(null) == tokenID) {
							if ((fieldInfo.Name == tokenKey) || 
								((tokenKey.Length > 5) && (tokenKey.EndsWith(StringDecoder.DecodeString("ᒽᓘᓔᓎᓗ"))) && (fieldInfo.Name == tokenKey.Substring(0, tokenKey.Length - 5))))
								return null;
						}
					}
				}
			}
		}

		// The corresponding token constant wasn't found
		return tokenID.ToString();
	}

	/// <summary>
	/// Writes one language element, then each child language it references as a sibling element
	/// after it. processedLanguageKeys is shared across the recursion, so a language already
	/// written is skipped. A language referenced many times, or languages that reference each
	/// other, are therefore written once, and the recursion ends.
	/// </summary>
	private void SerializeLanguage(SyntaxLanguage language, XmlTextWriter writer, StringCollection processedLanguageKeys) {
		ArrayList childLanguages = new ArrayList();
		if (processedLanguageKeys.Contains(language.Key)) return;
		processedLanguageKeys.Add(language.Key);
		// A comment naming the language is written before its element.
		writer.WriteComment(String.Format(StringDecoder.DecodeString("ᒉᓤᒙᓦᒉᒵᓊᓗᓐᓞᓊᓐᓎᒉᒭᓎᓏᓒᓗᓒᓝᓒᓘᓗᒉ"), language.Key));
		writer.WriteStartElement(StringDecoder.DecodeString("ᒼᓢᓗᓝᓊᓡᒵᓊᓗᓐᓞᓊᓐᓎ"));
		writer.WriteAttributeString(StringDecoder.DecodeString("ᒴᓎᓢ"), language.Key);
		// The version is written as the same fixed string DeserializeLanguage requires.
		writer.WriteAttributeString(StringDecoder.DecodeString("ᒵᓊᓗᓐᓞᓊᓐᓎᒭᓎᓏᓒᓗᓒᓝᓒᓘᓗᒿᓎᓛᓜᓒᓘᓗ"), StringDecoder.DecodeString("ᒜᒗᒙ"));
		writer.WriteAttributeString(StringDecoder.DecodeString("ᒼᓎᓌᓞᓛᓎ"), language.Secure.ToString());
		if (language.ShouldSerializeWordContainsAdditionalCharacters()) {
			string wordContainsAdditionalCharacters = String.Empty;
			// Each CharInterval is expanded into every character from Start to End inclusive. An
			// interval from 'a' to 'c' yields "abc", which the reader turns back into the same set
			// one character at a time.
			foreach (CharInterval inter in language.WordContainsAdditionalCharacters) {
				for (int i = inter.Start; i <= inter.End; i++)
					wordContainsAdditionalCharacters += (char)i;
			}
			writer.WriteAttributeString(StringDecoder.DecodeString("ᓀᓘᓛᓍᒬᓘᓗᓝᓊᓒᓗᓜᒪᓍᓍᓒᓝᓒᓘᓗᓊᓕᒬᓑᓊᓛᓊᓌᓝᓎᓛᓜ"), wordContainsAdditionalCharacters);
		}
		if (language.ShouldSerializeWordStandaloneCharacters()) {
			string wordStandaloneCharacters = String.Empty;
			foreach (CharInterval inter in language.WordStandaloneCharacters) {
				for (int i = inter.Start; i <= inter.End; i++)
					wordStandaloneCharacters += (char)i;
			}
			writer.WriteAttributeString(StringDecoder.DecodeString("ᓀᓘᓛᓍᒼᓝᓊᓗᓍᓊᓕᓘᓗᓎᒬᓑᓊᓛᓊᓌᓝᓎᓛᓜ"), wordStandaloneCharacters);
		}
		if (language.LexicalStateIDType != null) {
			// Assembly.FullName is cut at the first comma to get the simple name, so "Lib,
			// Culture=neutral, PublicKeyToken=null" becomes "Lib". A name with no comma is kept
			// whole. DeserializeLanguage passes the combined text to Type.GetType.
			string assemblyName = language.LexicalStateIDType.Assembly.FullName;
			int comma = assemblyName.IndexOf(',');
			if (comma > 0)
				assemblyName = assemblyName.Substring(0, comma);
			writer.WriteAttributeString(StringDecoder.DecodeString("ᒼᓝᓊᓝᓎᒲᒭᒽᓢᓙᓎᒷᓊᓖᓎ"), String.Format(StringDecoder.DecodeString("ᓤᒙᓦᒕᒉᓤᒚᓦ"), language.LexicalStateIDType.FullName, assemblyName));
		}
		if (language.TokenIDType != null) {
			string assemblyName = language.TokenIDType.Assembly.FullName;
			int comma = assemblyName.IndexOf(',');
			if (comma > 0)
				assemblyName = assemblyName.Substring(0, comma);
			writer.WriteAttributeString(StringDecoder.DecodeString("ᒽᓘᓔᓎᓗᒲᒭᒽᓢᓙᓎᒷᓊᓖᓎ"), String.Format(StringDecoder.DecodeString("ᓤᒙᓦᒕᒉᓤᒚᓦ"), language.TokenIDType.FullName, assemblyName));
		}
		writer.WriteAttributeString(StringDecoder.DecodeString("ᓡᓖᓕᓗᓜ"), StringDecoder.DecodeString("ᓑᓝᓝᓙᒣᒘᒘᒪᓌᓝᓒᓙᓛᓘᒼᓘᓏᓝᓠᓊᓛᓎᒘᒼᓢᓗᓝᓊᓡᒮᓍᓒᓝᓘᓛᒘᒜᒗᒙᒘᒵᓊᓗᓐᓞᓊᓐᓎᒭᓎᓏᓒᓗᓒᓝᓒᓘᓗ"));

		// Properties
		writer.WriteComment(StringDecoder.DecodeString("ᒉᒼᓝᓛᓒᓗᓐᒉᒹᓛᓘᓙᓎᓛᓝᓒᓎᓜᒉ"));
		// The properties, triggers, styles and macros containers are always written, even when
		// empty; their readers accept empty containers.
		writer.WriteStartElement(StringDecoder.DecodeString("ᒹᓛᓘᓙᓎᓛᓝᓒᓎᓜ"));
		foreach (SyntaxLanguageProperty property in language.Properties) {
			writer.WriteStartElement(StringDecoder.DecodeString("ᒹᓛᓘᓙᓎᓛᓝᓢ"));
			writer.WriteAttributeString(StringDecoder.DecodeString("ᒴᓎᓢ"), property.Key);
			writer.WriteAttributeString(StringDecoder.DecodeString("ᒿᓊᓕᓞᓎ"), property.Value);
			writer.WriteEndElement(); // Property
		}
		writer.WriteEndElement(); // Properties

		// Triggers
		writer.WriteComment(StringDecoder.DecodeString("ᒉᒽᓛᓒᓐᓐᓎᓛᓜᒉ"));
		writer.WriteStartElement(StringDecoder.DecodeString("ᒽᓛᓒᓐᓐᓎᓛᓜ"));
		foreach (Trigger trigger in language.Triggers) {
			if (trigger is AutoReplaceTrigger) {
				AutoReplaceTrigger autoReplaceTrigger = (AutoReplaceTrigger)trigger;
				writer.WriteStartElement(StringDecoder.DecodeString("ᒪᓞᓝᓘᒻᓎᓙᓕᓊᓌᓎᒽᓛᓒᓐᓐᓎᓛ"));
				writer.WriteAttributeString(StringDecoder.DecodeString("ᒴᓎᓢ"), autoReplaceTrigger.Key);
				// Written only when false, which matches the reader's default of true.
				if (!autoReplaceTrigger.AllowGlobalLookup)
					writer.WriteAttributeString(StringDecoder.DecodeString("ᒪᓕᓕᓘᓠᒰᓕᓘᓋᓊᓕᒵᓘᓘᓔᓞᓙ"), false.ToString());
				writer.WriteStartElement(StringDecoder.DecodeString("ᒪᓞᓝᓘᒻᓎᓙᓕᓊᓌᓎᒽᓛᓒᓐᓐᓎᓛᒪᓌᓝᓒᓟᓊᓝᓘᓛᓜ"));
				// Each character in the trigger's set becomes its own element, so an interval of
				// three characters gives three elements.
				foreach (CharInterval inter in autoReplaceTrigger.Characters) {
					for (int i = inter.Start; i <= inter.End; i++) {
						writer.WriteStartElement(StringDecoder.DecodeString("ᒪᓞᓝᓘᒻᓎᓙᓕᓊᓌᓎᒽᓛᓒᓐᓐᓎᓛᒪᓌᓝᓒᓟᓊᓝᓘᓛ"));
						writer.WriteAttributeString(StringDecoder.DecodeString("ᒬᓑᓊᓛᓊᓌᓝᓎᓛ"), ((char)i).ToString());
						writer.WriteEndElement();
					}
				}
				writer.WriteEndElement(); // Characters
				writer.WriteStartElement(StringDecoder.DecodeString("ᒪᓞᓝᓘᒻᓎᓙᓕᓊᓌᓎᒽᓛᓒᓐᓐᓎᓛᒿᓊᓕᓒᓍᒼᓝᓊᓝᓎᓜ"));
				// Valid states are written by key only, and the reader stores these keys as text.
				foreach (LexicalState lexicalState in autoReplaceTrigger.ValidLexicalStates) {
					writer.WriteStartElement(StringDecoder.DecodeString("ᒪᓞᓝᓘᒻᓎᓙᓕᓊᓌᓎᒽᓛᓒᓐᓐᓎᓛᒿᓊᓕᓒᓍᒼᓝᓊᓝᓎ"));
					writer.WriteAttributeString(StringDecoder.DecodeString("ᒼᓝᓊᓝᓎ"), lexicalState.Key);
					writer.WriteEndElement();
				}
				writer.WriteEndElement(); // ValidStates
				writer.WriteEndElement(); // AutoReplaceTrigger
			}
			else if (trigger is KeyPressTrigger) {
				KeyPressTrigger keyPressTrigger = (KeyPressTrigger)trigger;
				writer.WriteStartElement(StringDecoder.DecodeString("ᒴᓎᓢᒹᓛᓎᓜᓜᒽᓛᓒᓐᓐᓎᓛ"));
				writer.WriteAttributeString(StringDecoder.DecodeString("ᒴᓎᓢ"), keyPressTrigger.Key);
				// Written only when true, which matches the reader's default of false.
				if (keyPressTrigger.AllowInReadOnlyMode)
					writer.WriteAttributeString(StringDecoder.DecodeString("ᒪᓕᓕᓘᓠᒲᓗᒻᓎᓊᓍᒸᓗᓕᓢᒶᓘᓍᓎ"), true.ToString());
				writer.WriteAttributeString(StringDecoder.DecodeString("ᒬᓑᓊᓛᓊᓌᓝᓎᓛ"), keyPressTrigger.Character.ToString());
				writer.WriteStartElement(StringDecoder.DecodeString("ᒴᓎᓢᒹᓛᓎᓜᓜᒽᓛᓒᓐᓐᓎᓛᒿᓊᓕᓒᓍᒼᓝᓊᓝᓎᓜ"));
				foreach (LexicalState lexicalState in keyPressTrigger.ValidLexicalStates) {
					writer.WriteStartElement(StringDecoder.DecodeString("ᒴᓎᓢᒹᓛᓎᓜᓜᒽᓛᓒᓐᓐᓎᓛᒿᓊᓕᓒᓍᒼᓝᓊᓝᓎ"));
					writer.WriteAttributeString(StringDecoder.DecodeString("ᒼᓝᓊᓝᓎ"), lexicalState.Key);
					writer.WriteEndElement();
				}
				writer.WriteEndElement(); // ValidStates
				writer.WriteEndElement(); // KeyPressTrigger
			}
		}
		writer.WriteEndElement(); // Triggers

		// Highlighting styles
		writer.WriteComment(StringDecoder.DecodeString("ᒉᒱᓒᓐᓑᓕᓒᓐᓑᓝᓒᓗᓐᒉᒼᓝᓢᓕᓎᓜᒉ"));
		writer.WriteStartElement(StringDecoder.DecodeString("ᒼᓝᓢᓕᓎᓜ"));
		foreach (HighlightingStyle style in language.HighlightingStyles) {
			writer.WriteStartElement(StringDecoder.DecodeString("ᒼᓝᓢᓕᓎ"));
			writer.WriteAttributeString(StringDecoder.DecodeString("ᒴᓎᓢ"), style.Key);
			writer.WriteAttributeString(StringDecoder.DecodeString("ᒷᓊᓖᓎ"), style.Name);
			// The fore color is always written from its R, G and B components; alpha is not
			// included. The back color is written only when it is not Color.Empty.
			writer.WriteAttributeString(StringDecoder.DecodeString("ᒯᓘᓛᓎᒬᓘᓕᓘᓛ"), String.Format(StringDecoder.DecodeString("ᒌᓤᒙᒣᓁᒛᓦᓤᒚᒣᓁᒛᓦᓤᒛᒣᓁᒛᓦ"), style.ForeColor.R, style.ForeColor.G, style.ForeColor.B));
			if (style.BackColor != Color.Empty)
				writer.WriteAttributeString(StringDecoder.DecodeString("ᒫᓊᓌᓔᒬᓘᓕᓘᓛ"), String.Format(StringDecoder.DecodeString("ᒌᓤᒙᒣᓁᒛᓦᓤᒚᒣᓁᒛᓦᓤᒛᒣᓁᒛᓦ"), style.BackColor.R, style.BackColor.G, style.BackColor.B));
			// Font flags are written only when set, so absent attributes fall back to the reader's
			// defaults.
			if (style.Bold)
				writer.WriteAttributeString(StringDecoder.DecodeString("ᒫᓘᓕᓍ"), style.Bold.ToString());
			if (style.Italic)
				writer.WriteAttributeString(StringDecoder.DecodeString("ᒲᓝᓊᓕᓒᓌ"), style.Italic.ToString());
			if (style.Underline)
				writer.WriteAttributeString(StringDecoder.DecodeString("ᒾᓗᓍᓎᓛᓕᓒᓗᓎ"), style.Underline.ToString());
			writer.WriteEndElement(); // Style
		}
		writer.WriteEndElement(); // Styles

		// Lexical macros
		writer.WriteComment(StringDecoder.DecodeString("ᒉᒶᓊᓌᓛᓘᓜᒉ"));
		writer.WriteStartElement(StringDecoder.DecodeString("ᒶᓊᓌᓛᓘᓜ"));
		foreach (LexicalMacro lexicalMacro in language.LexicalMacros) {
			writer.WriteStartElement(StringDecoder.DecodeString("ᒶᓊᓌᓛᓘ"));
			writer.WriteAttributeString(StringDecoder.DecodeString("ᒴᓎᓢ"), lexicalMacro.Key);
			writer.WriteAttributeString(StringDecoder.DecodeString("ᒿᓊᓕᓞᓎ"), lexicalMacro.Pattern);
			writer.WriteEndElement(); // Macro
		}
		writer.WriteEndElement(); // Macros

		// Lexical states
		writer.WriteComment(StringDecoder.DecodeString("ᒉᒼᓝᓊᓝᓎᓜᒉ"));
		writer.WriteStartElement(StringDecoder.DecodeString("ᒼᓝᓊᓝᓎᓜ"));
		// Each state gets a comment with its key, then its element. The ID and default token ID
		// attributes are written only when nonzero, and only when GetLexicalState or GetToken show
		// that the key alone would not restore them.
		foreach (LexicalState lexicalState in language.LexicalStates) {
			writer.WriteComment(String.Format(StringDecoder.DecodeString("ᒉᓤᒙᓦᒉᒼᓝᓊᓝᓎᒉ"), lexicalState.Key));
			writer.WriteStartElement(StringDecoder.DecodeString("ᒼᓝᓊᓝᓎ"));
			writer.WriteAttributeString(StringDecoder.DecodeString("ᒴᓎᓢ"), lexicalState.Key);
			if (lexicalState.ID != 0) {
				string lexicalStateID = this.GetLexicalState(language, lexicalState.Key, lexicalState.ID);
				if (lexicalStateID != null)
					writer.WriteAttributeString(StringDecoder.DecodeString("ᒲᒭ"), lexicalStateID);
			}
			writer.WriteAttributeString(StringDecoder.DecodeString("ᒽᓘᓔᓎᓗᒴᓎᓢ"), lexicalState.DefaultTokenKey);
			if (lexicalState.DefaultTokenID != 0) {
				string defaultTokenID = this.GetToken(language, lexicalState.DefaultTokenKey, lexicalState.DefaultTokenID);
				if (defaultTokenID != null)
					writer.WriteAttributeString(StringDecoder.DecodeString("ᒽᓘᓔᓎᓗᒲᒭ"), defaultTokenID);
			}
			// The style attribute is always written, from DefaultHighlightingStyle.
			writer.WriteAttributeString(StringDecoder.DecodeString("ᒼᓝᓢᓕᓎ"), lexicalState.DefaultHighlightingStyle.Key);

			// Child language of the lexical state
			if (lexicalState.LexicalStateTransitionLexicalState != null) {
				SyntaxLanguage childLanguage = lexicalState.LexicalStateTransitionLexicalState.Language;
				writer.WriteAttributeString(StringDecoder.DecodeString("ᒵᓊᓗᓐᓞᓊᓐᓎ"), childLanguage.Key);
				if (childLanguage.BackColor != Color.Empty)
					writer.WriteAttributeString(StringDecoder.DecodeString("ᒬᓑᓒᓕᓍᒵᓊᓗᓐᓞᓊᓐᓎᒫᓊᓌᓔᒬᓘᓕᓘᓛ"), String.Format(StringDecoder.DecodeString("ᒌᓤᒙᒣᓁᒛᓦᓤᒚᒣᓁᒛᓦᓤᒛᒣᓁᒛᓦ"), childLanguage.BackColor.R, childLanguage.BackColor.G, childLanguage.BackColor.B));
				childLanguages.Add(childLanguage);
			}

			// Serialize lexical scopes for the lexical state
			if (lexicalState.LexicalScopes.Count > 0) {
				writer.WriteComment(StringDecoder.DecodeString("ᒉᒼᓌᓘᓙᓎᓜᒉ"));
				writer.WriteStartElement(StringDecoder.DecodeString("ᒼᓌᓘᓙᓎᓜ"));
				foreach (LexicalScope lexicalScope in lexicalState.LexicalScopes) {
					writer.WriteStartElement(StringDecoder.DecodeString("ᒼᓌᓘᓙᓎ"));
					// Each scope writes its start group, then its end group, then any state
					// transition. SerializeLexicalPatternGroup returns at once for a null group,
					// so a scope without an end group writes nothing for it.
					this.SerializeLexicalPatternGroup(language, writer, lexicalScope.StartLexicalPatternGroup);
					this.SerializeLexicalPatternGroup(language, writer, lexicalScope.EndLexicalPatternGroup);
					// The transition's child language is written by key and queued for later
					// output. The child scope's end pattern group is written inside the transition
					// element.
					if (lexicalScope.LexicalStateTransition != null) {
						SyntaxLanguage childLanguage = lexicalScope.LexicalStateTransition.ChildLexicalState.Language;
						writer.WriteStartElement(StringDecoder.DecodeString("ᒼᓝᓊᓝᓎᒽᓛᓊᓗᓜᓒᓝᓒᓘᓗ"));
						writer.WriteAttributeString(StringDecoder.DecodeString("ᒵᓊᓗᓐᓞᓊᓐᓎ"), childLanguage.Key);
						if (childLanguage.BackColor != Color.Empty)
							writer.WriteAttributeString(StringDecoder.DecodeString("ᒬᓑᓒᓕᓍᒵᓊᓗᓐᓞᓊᓐᓎᒫᓊᓌᓔᒬᓘᓕᓘᓛ"), String.Format(StringDecoder.DecodeString("ᒌᓤᒙᒣᓁᒛᓦᓤᒚᒣᓁᒛᓦᓤᒛᒣᓁᒛᓦ"), childLanguage.BackColor.R, childLanguage.BackColor.G, childLanguage.BackColor.B));
						childLanguages.Add(childLanguage);
						this.SerializeLexicalPatternGroup(language, writer, lexicalScope.LexicalStateTransition.ChildLexicalScope.EndLexicalPatternGroup);
						writer.WriteEndElement(); // StateTransition
					}
					writer.WriteEndElement(); // Scope
				}
				writer.WriteEndElement(); // Scopes
			}

			// Serialize lexical pattern groups for the lexical state
			if (lexicalState.LexicalPatternGroups.Count > 0) {
				writer.WriteComment(StringDecoder.DecodeString("ᒉᒹᓊᓝᓝᓎᓛᓗᒉᒰᓛᓘᓞᓙᓜᒉ"));
				writer.WriteStartElement(StringDecoder.DecodeString("ᒹᓊᓝᓝᓎᓛᓗᒰᓛᓘᓞᓙᓜ"));
				foreach (LexicalPatternGroup lexicalPatternGroup in lexicalState.LexicalPatternGroups)
					this.SerializeLexicalPatternGroup(language, writer, lexicalPatternGroup);
				writer.WriteEndElement(); // PatternGroups
			}

			// Serialize child lexical states
			if (lexicalState.ChildLexicalStates.Count > 0) {
				writer.WriteComment(StringDecoder.DecodeString("ᒉᒬᓑᓒᓕᓍᒉᒼᓝᓊᓝᓎᓜᒉ"));
				writer.WriteStartElement(StringDecoder.DecodeString("ᒬᓑᓒᓕᓍᒼᓝᓊᓝᓎᓜ"));
				foreach (LexicalState childLexicalState in lexicalState.ChildLexicalStates) {
					writer.WriteStartElement(StringDecoder.DecodeString("ᒬᓑᓒᓕᓍᒼᓝᓊᓝᓎ"));
					writer.WriteAttributeString(StringDecoder.DecodeString("ᒴᓎᓢ"), childLexicalState.Key);
					writer.WriteEndElement();
				}
				writer.WriteEndElement(); // ChildStates
			}
			writer.WriteEndElement(); // State
		}
		writer.WriteEndElement(); // States

		// Example text is written as CDATA, one of the two text forms DeserializeExampleText
		// accepts.
		if (language.ExampleText != null) {
			writer.WriteComment(StringDecoder.DecodeString("ᒉᒮᓡᓊᓖᓙᓕᓎᒉᒽᓎᓡᓝᒉ"));
			writer.WriteStartElement(StringDecoder.DecodeString("ᒮᓡᓊᓖᓙᓕᓎᒽᓎᓡᓝ"));
			writer.WriteCData(language.ExampleText);
			writer.WriteEndElement(); // ExampleText
		}

		writer.WriteEndElement(); // SyntaxLanguage

		// Child languages are written only after this element is closed, so each appears as a
		// sibling in the surrounding container rather than nested inside it. Duplicates in
		// childLanguages are skipped by the key check at the top.
		foreach (SyntaxLanguage childLanguage in childLanguages)
			this.SerializeLanguage(childLanguage, writer, processedLanguageKeys);
	}

	/// <summary>
	/// Writes one pattern group. The element name is PatternType's name plus a fixed suffix, and
	/// the attributes follow what the group readers parse, with values at their defaults left out.
	/// </summary>
	private void SerializeLexicalPatternGroup(SyntaxLanguage language, XmlTextWriter writer, LexicalPatternGroup lexicalPatternGroup) {
		if (lexicalPatternGroup == null) return;
		// indentCount is the number of tabs written before each line of a long explicit pattern
		// list; the closing line uses one tab fewer.
		int indentCount = 7;
		writer.WriteStartElement(lexicalPatternGroup.PatternType.ToString() + StringDecoder.DecodeString("ᒹᓊᓝᓝᓎᓛᓗᒰᓛᓘᓞᓙ"));

		// Set the scope type
		if (lexicalPatternGroup.LexicalScope != null) {
			// For a group inside a scope, the scope-type value is chosen by reference identity:
			// the scope's start group gets the start value, and any other group gets the end
			// value.
			if (Object.ReferenceEquals(lexicalPatternGroup.LexicalScope.StartLexicalPatternGroup, lexicalPatternGroup))
				writer.WriteAttributeString(StringDecoder.DecodeString("ᒽᓢᓙᓎ"), StringDecoder.DecodeString("ᒼᓝᓊᓛᓝᒼᓌᓘᓙᓎ"));
			else
				writer.WriteAttributeString(StringDecoder.DecodeString("ᒽᓢᓙᓎ"), StringDecoder.DecodeString("ᒮᓗᓍᒼᓌᓘᓙᓎ"));
		}
		if (lexicalPatternGroup.Key != null)
			writer.WriteAttributeString(StringDecoder.DecodeString("ᒴᓎᓢ"), lexicalPatternGroup.Key);
		writer.WriteAttributeString(StringDecoder.DecodeString("ᒽᓘᓔᓎᓗᒴᓎᓢ"), lexicalPatternGroup.TokenKey);
		// TokenID is written only when nonzero and when GetToken cannot infer it from the token
		// key. The style attribute follows: it is written when the group has no state, or when its
		// style is not the same object as the state's default style.
		if (lexicalPatternGroup.TokenID != 0) {
			string tokenID = this.GetToken(language, lexicalPatternGroup.TokenKey, lexicalPatternGroup.TokenID);
			if (tokenID != null)
				writer.WriteAttributeString(StringDecoder.DecodeString("ᒽᓘᓔᓎᓗᒲᒭ"), tokenID);
		}

		// Set highlighting style information
		if ((lexicalPatternGroup.LexicalState == null) || 
			!Object.ReferenceEquals(lexicalPatternGroup.HighlightingStyle, lexicalPatternGroup.LexicalState.DefaultHighlightingStyle))
			writer.WriteAttributeString(StringDecoder.DecodeString("ᒼᓝᓢᓕᓎ"), lexicalPatternGroup.HighlightingStyle.Key);

		// A single pattern goes into an attribute, which the readers apply when no pattern
		// children are present.
		if (lexicalPatternGroup.Count == 1)
			writer.WriteAttributeString(StringDecoder.DecodeString("ᒹᓊᓝᓝᓎᓛᓗᒿᓊᓕᓞᓎ"), lexicalPatternGroup[0].Pattern);
		if (lexicalPatternGroup.LookBehindPattern != null)
			writer.WriteAttributeString(StringDecoder.DecodeString("ᒵᓘᓘᓔᒫᓎᓑᓒᓗᓍ"), lexicalPatternGroup.LookBehindPattern);
		if (lexicalPatternGroup.LookAheadPattern != null)
			writer.WriteAttributeString(StringDecoder.DecodeString("ᒵᓘᓘᓔᒪᓑᓎᓊᓍ"), lexicalPatternGroup.LookAheadPattern);
		// Case sensitivity is written only when it is not Insensitive.
		if (lexicalPatternGroup.CaseSensitivity != CaseSensitivity.Insensitive)
			writer.WriteAttributeString(StringDecoder.DecodeString("ᒬᓊᓜᓎᒼᓎᓗᓜᓒᓝᓒᓟᓒᓝᓢ"), lexicalPatternGroup.CaseSensitivity.ToString());
		if (lexicalPatternGroup.IsWhitespace)
			writer.WriteAttributeString(StringDecoder.DecodeString("ᒲᓜᓀᓑᓒᓝᓎᓜᓙᓊᓌᓎ"), lexicalPatternGroup.IsWhitespace.ToString());
		if (lexicalPatternGroup.IsContentDivider)
			writer.WriteAttributeString(StringDecoder.DecodeString("ᒲᓜᒬᓘᓗᓝᓎᓗᓝᒭᓒᓟᓒᓍᓎᓛ"), lexicalPatternGroup.IsContentDivider.ToString());
		if (lexicalPatternGroup.StartBracket != null)
			writer.WriteAttributeString(StringDecoder.DecodeString("ᒼᓝᓊᓛᓝᒫᓛᓊᓌᓔᓎᓝ"), lexicalPatternGroup.StartBracket.Key);
		if (lexicalPatternGroup.EndBracket != null)
			writer.WriteAttributeString(StringDecoder.DecodeString("ᒮᓗᓍᒫᓛᓊᓌᓔᓎᓝ"), lexicalPatternGroup.EndBracket.Key);

		// Set the patterns for a regex or explicit lexical pattern group
		if ((lexicalPatternGroup.Count > 1) && (lexicalPatternGroup.LexicalScope == null)) {
			// Multiple patterns are written as children only for groups outside a scope. Scope
			// groups hold at most one pattern, as DeserializeLexicalScope enforces.
			switch (lexicalPatternGroup.PatternType) {
				case LexicalPatternType.Explicit:
					writer.WriteStartElement(StringDecoder.DecodeString("ᒮᓡᓙᓕᓒᓌᓒᓝᒹᓊᓝᓝᓎᓛᓗᓜ"));
					// All explicit patterns go into one text element, each followed by a fixed
					// separator. A fixed break string and indentCount tabs come before the first
					// pattern and after every tenth pattern unless it is the last. With 25
					// patterns, breaks follow the 10th and 20th; with exactly 10, none follows the
					// 10th. The tabs are whitespace that DeserializeExplicitPatterns splits at.
					writer.WriteString(StringDecoder.DecodeString("ᑶᑳ") + new string('\t', indentCount));
					for (int i = 0; i < lexicalPatternGroup.Count; i++) {
						writer.WriteString(lexicalPatternGroup[i].Pattern + StringDecoder.DecodeString("ᒉ"));
						if ((i % 10 == 9) && (i != lexicalPatternGroup.Count - 1))
							writer.WriteString(StringDecoder.DecodeString("ᑶᑳ") + new string('\t', indentCount));
					}
					writer.WriteString(StringDecoder.DecodeString("ᑶᑳ") + new string('\t', indentCount - 1));
					writer.WriteEndElement();
					break;
				case LexicalPatternType.Regex:
					// Each regex pattern is written as a separate element with the pattern in an
					// attribute. A regex may itself contain whitespace, which the whitespace-split
					// list form would break apart.
					for (int i = 0; i < lexicalPatternGroup.Count; i++) {
						writer.WriteStartElement(StringDecoder.DecodeString("ᒻᓎᓐᓎᓡᒹᓊᓝᓝᓎᓛᓗ"));
						writer.WriteAttributeString(StringDecoder.DecodeString("ᒿᓊᓕᓞᓎ"), lexicalPatternGroup[i].Pattern);
						writer.WriteEndElement();
					}
					break;
			}
		}
		writer.WriteEndElement(); // PatternGroup
	}

	/// <summary>Throws an exception describing an invalid language definition, including the reader position.</summary>
	private void ThrowException(SyntaxLanguage language, XmlTextReader reader, string message) {
		// Adds the reader's line and position to the message.
		this.ThrowException(language, reader, message, true);
	}

	/// <summary>Throws an exception describing an invalid language definition.</summary>
	private void ThrowException(SyntaxLanguage language, XmlTextReader reader, string message, bool includePosition) {
		// The message names a language key and a source. With no language, both are fixed
		// placeholders. Otherwise the source is the file path rebuilt from FolderPath plus
		// FileName when both are set, or else a fixed prefix plus the language key.
		string source = StringDecoder.DecodeString("ᒾᓗᓔᓗᓘᓠᓗᒉᒼᓝᓛᓎᓊᓖ");
		string languageKey = StringDecoder.DecodeString("ᓤᒾᓗᓔᓗᓘᓠᓗᓦ");
		if (language != null) {
			languageKey = language.Key;
			SyntaxLanguageDeserializationData data = language.GetDeserializationData();
			if ((data.FolderPath != null) && (data.FileName != null))
				source = data.FolderPath + data.FileName;
			else
				source = StringDecoder.DecodeString("ᓕᓊᓗᓐᓞᓊᓐᓎᒉ") + language.Key;
		}
		string position;
		// When includePosition is set, the reader's LineNumber and LinePosition are appended. They
		// refer to wherever the reader stands, which after a child loop is the end tag or the node
		// where reading stopped.
		if (!includePosition)
			position = StringDecoder.DecodeString("");
		else
			position = StringDecoder.DecodeString("ᑶᑳᒽᓑᓎᒉᓙᓛᓘᓋᓕᓎᓖᒉᓘᓌᓌᓞᓛᓛᓎᓍᒉᓗᓎᓊᓛᒉᓕᓒᓗᓎᒉ") + reader.LineNumber + StringDecoder.DecodeString("ᒕᒉᓙᓘᓜᓒᓝᓒᓘᓗᒉ") + reader.LinePosition;
		// Always throws InvalidLanguageDefinitionException, which is why every caller treats a
		// ThrowException call as leaving the method.
		throw new InvalidLanguageDefinitionException(StringDecoder.DecodeString("ᒪᓗᒉᓎᓛᓛᓘᓛᒉᓘᓌᓌᓞᓛᓛᓎᓍᒉᓠᓑᓒᓕᓎᒉᓕᓘᓊᓍᓒᓗᓐᒉᓝᓑᓎᒉᒼᓢᓗᓝᓊᓡᒵᓊᓗᓐᓞᓊᓐᓎᒉᒐ") + languageKey + StringDecoder.DecodeString("ᒐᒣᑶᑳ") + message + position + StringDecoder.DecodeString("ᑶᑳᓒᓗᒉ") + source + StringDecoder.DecodeString("ᒗ"));
	}

	/// <summary>Throws an exception stating that the current element may not appear within the specified parent element.</summary>
	private void ThrowInvalidParentException(SyntaxLanguage language, XmlTextReader reader, string parentElementName) {
		// The message combines the parent element name given by the caller with reader.Name, the
		// element that was found, so the reader must still be on that element.
		this.ThrowException(language, reader, StringDecoder.DecodeString("ᒽᓑᓎᒉᓝᓊᓐᒉᒐ") + parentElementName + StringDecoder.DecodeString("ᒐᒉᓖᓊᓢᒉᓗᓘᓝᒉᓋᓎᒉᓙᓊᓛᓎᓗᓝᒉᓝᓘᒉᓊᒉᒐ") + reader.Name + StringDecoder.DecodeString("ᒐᒉᓝᓊᓐᒗ"));
	}

	/// <summary>Loads the syntax languages defined in a language definition.</summary>
	/// <param name="reader">The reader to read from.</param>
	/// <param name="path">The path of the language definition file, if any.</param>
	/// <returns>The loaded syntax languages.</returns>
	internal SyntaxLanguageCollection LoadLanguages(XmlTextReader reader, string path) {
		// Deserialize begins with a Read, so the reader is expected at its initial position or
		// just before the content to load. It reads to end of file.
		return this.Deserialize(reader, path);
	}

	/// <summary>Saves a syntax language, and any child languages it uses, as a language definition.</summary>
	/// <param name="language">The language to save.</param>
	/// <param name="writer">The writer to write to.</param>
	internal void SaveLanguage(SyntaxLanguage language, XmlTextWriter writer) {
		// Writes a complete document: the declaration, a container element, then the language and
		// its child languages. SerializeLanguage is given a fresh set of processed keys, and
		// everything is closed afterwards. The container element has the same name Deserialize
		// hands to DeserializeLanguages.
		writer.WriteStartDocument();
		writer.WriteStartElement(StringDecoder.DecodeString("ᒼᓢᓗᓝᓊᓡᒵᓊᓗᓐᓞᓊᓐᓎᓜ"));
		this.SerializeLanguage(language, writer, new StringCollection());
		writer.WriteEndElement(); // SyntaxLanguages
		writer.WriteEndDocument();
	}
}
