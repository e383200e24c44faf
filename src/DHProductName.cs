// pre_load_store categories named by the callers
public enum DHProductName {
	removeads = 4
}
