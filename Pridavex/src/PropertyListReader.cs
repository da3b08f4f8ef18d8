/*
 * Parses XML text into a tree of PropertyListValue containers and returns it together with the
 * document's version. One forward pass over an XmlReader keeps a stack of open containers and a
 * pending key. A key element sets the key, and each value or nested container is added to the top
 * container under that key and then clears it. The first container found becomes the root. Any
 * parse error, including containers left open at the end, is logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

internal sealed partial class PropertyListReader : PropertyListContainer
{
	public static PropertyListReader Parse(TextReader textReader)
	{
		try
		{
			// The DOCTYPE is skipped instead of raising an error. Comments, processing
			// instructions and whitespace-only nodes never reach the loop, so a Read after a value
			// element lands on its text.
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.DtdProcessing = DtdProcessing.Ignore;
			settings.IgnoreComments = true;
			settings.IgnoreProcessingInstructions = true;
			settings.IgnoreWhitespace = true;

			Version version = null;
			PropertyListValue root = null;
			// Holds a key that has been read but not yet used; every value branch resets it to
			// null.
			string key = null;
			// Holds containers whose end tag is still to come. Self-closing containers are never
			// pushed, since no end tag will arrive to pop them.
			Stack<PropertyListValue> containers = new Stack<PropertyListValue>();

			using (XmlReader reader = XmlReader.Create(textReader, settings))
			{
				while (reader.Read())
				{
					if (reader.NodeType == XmlNodeType.EndElement)
					{
						// An end tag is tried first as the close of a dictionary, then as the
						// close of an array.
						if (!TryCloseContainer(containers, reader.Name, StringResources.Get(268379645), PropertyListKind.Dictionary))
						{
							TryCloseContainer(containers, reader.Name, StringResources.Get(268379199), PropertyListKind.Array);
						}
						continue;
					}
					if (reader.NodeType != XmlNodeType.Element)
					{
						continue;
					}

					string name = reader.Name;
					if (name == StringResources.Get(268379496))
					{
						// The version element may appear only once. Its attribute is parsed by
						// System.Version, so "1.0" gives Major 1 and Minor 0, and a missing
						// attribute leaves version null.
						if (version != null)
						{
							throw new FormatException(StringResources.Get(268379548));
						}
						if (reader.MoveToAttribute(StringResources.Get(268379051)) && reader.ReadAttributeValue())
						{
							version = new Version(reader.Value);
						}
					}
					else if (name == StringResources.Get(268379566))
					{
						if (key != null)
						{
							throw new FormatException(StringResources.Get(268379556));
						}
						// For a self-closing key element, Value is read on the element node
						// itself, which is empty. Otherwise Read moves onto its text.
						if (reader.IsEmptyElement || reader.Read())
						{
							key = reader.Value;
						}
					}
					else if (name == StringResources.Get(268379645))
					{
						// A container with no pending key either becomes the root or, after the
						// root exists, is allowed only directly inside an array.
						if (key == null)
						{
							if (root == null)
							{
								root = new PropertyListDictionary(null);
								if (!reader.IsEmptyElement)
								{
									containers.Push(root);
								}
								// Continuing skips the key reset; key is already null here.
								continue;
							}
							if (containers.Peek().Kind != PropertyListKind.Array)
							{
								throw new FormatException(StringResources.Get(268379632));
							}
						}
						PropertyListValue dictionary = Top(containers).AddDictionary(key);
						if (!reader.IsEmptyElement)
						{
							containers.Push(dictionary);
						}
						key = null;
					}
					else if (name == StringResources.Get(268379199))
					{
						if (key == null)
						{
							if (root == null)
							{
								root = new PropertyListArray(null);
								if (!reader.IsEmptyElement)
								{
									containers.Push(root);
								}
								continue;
							}
							if (containers.Peek().Kind != PropertyListKind.Array)
							{
								throw new FormatException(StringResources.Get(268379187));
							}
						}
						PropertyListValue array = containers.Peek().AddArray(key);
						if (!reader.IsEmptyElement)
						{
							containers.Push(array);
						}
						key = null;
					}
					else if (name == StringResources.Get(268379205))
					{
						// Inside a dictionary a value must have a key; inside an array the null
						// key is passed on to Add.
						RequireKey(containers, key, 268379254);
						if (reader.IsEmptyElement || reader.Read())
						{
							Top(containers).Add(key, reader.Value);
						}
						key = null;
					}
					else if (name == StringResources.Get(268379273))
					{
						RequireKey(containers, key, 268379323);
						if (reader.Read())
						{
							int number;
							// Text that does not parse gives a FormatException quoting that text.
							if (!ValueParser.TryParse(reader.Value, out number))
							{
								throw new FormatException(StringResources.Get(268379339) + reader.Value + StringResources.Get(268379373));
							}
							Top(containers).Add(key, number);
						}
						key = null;
					}
					else if (name == StringResources.Get(268379365))
					{
						RequireKey(containers, key, 268379928);
						if (reader.Read())
						{
							double number;
							if (!ValueParser.TryParse(reader.Value, NumberStyles.Float, out number))
							{
								throw new FormatException(StringResources.Get(268379339) + reader.Value + StringResources.Get(268379373));
							}
							Top(containers).Add(key, number);
						}
						key = null;
					}
					else if (name == StringResources.Get(268379949))
					{
						RequireKey(containers, key, 268379936);
						// Boolean elements carry no content; the element name alone decides the
						// value.
						Top(containers).Add(key, true);
						key = null;
					}
					else if (name == StringResources.Get(268380016))
					{
						RequireKey(containers, key, 268379936);
						Top(containers).Add(key, false);
						key = null;
					}
					else if (name == StringResources.Get(268380004))
					{
						RequireKey(containers, key, 268380059);
						if (reader.Read())
						{
							// The invariant culture keeps date parsing independent of the
							// machine's locale.
							Top(containers).Add(key, DateTime.Parse(reader.Value, CultureInfo.InvariantCulture));
						}
						key = null;
					}
					else if (name == StringResources.Get(268380442))
					{
						RequireKey(containers, key, 268380076);
						if (reader.IsEmptyElement || reader.Read())
						{
							Top(containers).Add(key, Convert.FromBase64String(reader.Value));
						}
						key = null;
					}
				}
			}

			// For example, a document that opens a root dictionary but never closes it ends with
			// one container on the stack and is rejected.
			if (containers.Count > 0)
			{
				throw new FormatException(StringResources.Get(268380097));
			}
			return new PropertyListReader(root, version);
		}
		catch (Exception e)
		{
			Log.WriteError(e);
			// A bare throw keeps the original stack trace after logging.
			throw;
		}
	}

	private static void RequireKey(Stack<PropertyListValue> containers, string key, int messageId)
	{
		// The key check applies only when the top container is a dictionary.
		if (key == null && containers.Peek().Kind == PropertyListKind.Dictionary)
		{
			throw new FormatException(StringResources.Get(messageId));
		}
	}

	private static PropertyListContainer Top(Stack<PropertyListValue> containers)
	{
		// Casts the top container so the Add methods of PropertyListContainer can be used on it.
		return (PropertyListContainer) containers.Peek();
	}
}
