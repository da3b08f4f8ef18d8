/*
 * Builds a request body as a tree of Payload nodes. Each BeginObject opens a node and pushes it on
 * a stack, and disposing the returned Scope pops it, so nested using blocks nest the JSON.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Builds a JSON request body: objects are opened in a using block and closed when it ends.
/// </summary>
internal interface IRequestWriter
{
    IDisposable BeginObject();
    IDisposable BeginObject(string name);
    void SetString(string name, string value);
}

internal sealed class JsonRequestWriter : IRequestWriter
{
    private readonly Stack<Payload> m_open = new Stack<Payload>();
    private Payload m_root;

    public IDisposable BeginObject()
    {
        return BeginObject(null);
    }

    public IDisposable BeginObject(string name)
    {
        Payload node = new Payload();
        if (m_open.Count == 0)
        {
            // The first object opened becomes the root; later ones are added under their name to
            // the innermost open object.
            m_root = node;
        }
        else
        {
            m_open.Peek().Add(name, node);
        }
        m_open.Push(node);
        return new Scope(m_open);
    }

    public void SetString(string name, string value)
    {
        m_open.Peek().Add(name, value);
    }

    public override string ToString()
    {
        // If nothing was written, the result is an empty string rather than an empty object.
        return m_root == null ? string.Empty : m_root.ToJson();
    }

    private sealed class Scope : IDisposable
    {
        private readonly Stack<Payload> m_open;

        public Scope(Stack<Payload> open)
        {
            m_open = open;
        }

        public void Dispose()
        {
            m_open.Pop();
        }
    }
}
