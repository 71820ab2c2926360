namespace Portable.Dtos;

/// <summary>
/// The wrapper the back end puts around every answer: the content and the error codes of the call.
/// </summary>
public class Response<T> : BaseResponse
{
    public Response()
    {
    }

    public Response(T content)
    {
        Content = content;
    }

    public T Content { get; set; }
}
