#!/bin/sh
# Puts the stand-ins of this folder into an app folder (where AlbeTix.dll lies):
# the tool scripts with their run bit, and libuser32.so built from user32.c.
set -e
dir=$(cd "$(dirname "$0")" && pwd)
app=${1:?usage: install.sh APP_FOLDER}
for tool in xWMAEncode.exe lame.exe ffmpeg.exe; do
	cp "$dir/$tool" "$app/$tool"
	chmod +x "$app/$tool"
done
gcc -shared -fPIC -o "$app/libuser32.so" "$dir/user32.c"
