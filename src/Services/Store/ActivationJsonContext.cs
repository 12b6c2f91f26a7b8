using System.Text.Json.Serialization;

namespace StoryCADLib.Services.Store
{
    [JsonSerializable(typeof(ActivationRequest))]
    [JsonSerializable(typeof(BetaEnrollmentRequest))]
    [JsonSerializable(typeof(BetaEnrollmentResponse))]
    internal partial class ActivationJsonContext : JsonSerializerContext
    {
    }
}
