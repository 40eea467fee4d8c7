/// <summary>
/// Holds the text fields of one upcoming-release record, each read from its labelled entry in the
/// server response.
/// </summary>
public class ComingSoonData  {
	 public string name, id, version, feature, releasingDate, credits;
}
