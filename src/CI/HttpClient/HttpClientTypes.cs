/*
 * Shared HTTP client contracts: request verbs, response buffering choices, a content abstraction
 * that reports length and type and reads as bytes or a stream, and a dispatcher.
 */
using System;
using System.IO;

namespace CI.HttpClient
{
    public enum ContentReadAction
    {
        Multi,
        ByteArray,
        Stream
    }

    public enum HttpAction
    {
        Delete,
        Get,
        Patch,
        Post,
        Put
    }

    public enum HttpCompletionOption
    {
        AllResponseContent,
        StreamResponseContent
    }

    public interface IHttpContent
    {
        ContentReadAction ContentReadAction { get; }

        long GetContentLength();

        string GetContentType();

        byte[] ReadAsByteArray();

        Stream ReadAsStream();
    }
}

namespace CI.HttpClient.Core
{
    public interface IDispatcher
    {
        /// <summary>
        /// Takes an action to run later; when and on which thread it runs is up to the
        /// implementation.
        /// </summary>
        void Enqueue(Action action);
    }
}
