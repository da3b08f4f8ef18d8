/// <summary>
/// Lists four outcomes: finish with success, finish with failure, continue or skip.
/// FinishWithSuccess is zero.
/// </summary>
internal enum StepOutcome
{
	FinishWithSuccess,
	FinishWithFailure,
	Continue,
	Skip
}
