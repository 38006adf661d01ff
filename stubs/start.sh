#!/bin/sh
# Builds the program, puts the stand-ins of this folder into its app folder and starts it under
# Xvfb with Mono. Arguments are files or folders to add to the list.
set -e
root=$(cd "$(dirname "$0")/.." && pwd)
app="$root/src/YakitoriAudioConverter/bin/Release/net48"
dotnet build "$root/src/YakitoriAudioConverter/YakitoriAudioConverter.csproj" -c Release
sh "$root/stubs/install.sh" "$app"
# Paths are made absolute: the program moves to its app folder as it starts.
args=""
for path in "$@"; do
	args="$args '$(realpath -m "$path" | sed "s/'/'\\\\''/g")'"
done
cd "$app"
eval "set -- $args"
MONO_IOMAP=all exec xvfb-run -a mono YakitoriAudioConverter.exe "$@"
