namespace Library {
  //----------
  // Caller's state list, handed unread through ConfigFormLoad to a plug-in's DoForm
  //----------
  public class StateList {
  }
}
