using Xunit;

// Several jobs save the settings file set.xml, which lies at one place on the machine (BasicSettings.SettingsPath);
// tests of different classes running at the same time collide on it (sharing violation), so the classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
