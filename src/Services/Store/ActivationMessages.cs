namespace StoryCADLib.Services.Store;

// The activation service's messages, listed by ActivationJsonContext; no code reads their members yet.
public class ActivationRequest
{
}

public class BetaEnrollmentRequest
{
}

public class BetaEnrollmentResponse
{
}
